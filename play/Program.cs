using System;
using BE;
using UnityEngine;

namespace Play
{
    /// <summary>
    /// Plays the host's part: the intro scene, then the slot scene on every load request, with
    /// one command a line from standard input.
    /// </summary>
    public static class Program
    {
        public static void Main()
        {
            SceneIntro intro = Scenes.Intro();
            for (int frame = 1; Engine.LoadRequests.Count == 0; frame++)
            {
                Engine.Frame();
                if (frame % 6 == 0)
                    Console.WriteLine("Intro at " + (frame * Time.deltaTime).ToString("0.0") + " s: logo alpha " + intro.Logo.alpha.ToString("0.00"));
            }

            Scenes scene = null;
            string line;
            while (!Engine.QuitRequested)
            {
                if (Engine.LoadRequests.Count > 0)
                {
                    Console.WriteLine("Scene \"" + Engine.LoadRequests[0] + "\" asked for: the slot game opens.");
                    scene = Scenes.Slot();
                    Console.WriteLine(scene.Screen());
                }
                if ((line = Console.ReadLine()) == null)
                    break;
                Console.WriteLine("> " + line);
                Console.WriteLine(scene.Execute(line) ?? scene.Screen());
            }
            // Unity saves the player's data when the game ends.
            PlayerPrefs.Save();
            Console.WriteLine(Engine.QuitRequested ? "The game quit." : "End of input.");
        }
    }
}
