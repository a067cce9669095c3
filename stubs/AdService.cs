// Stand-in for the ad service: no ad is shown, one line says which would be.
using System;

public class ChartboostBehavior
{
    public static ChartboostBehavior Instanse = new ChartboostBehavior();

    public void ShowMenuReturn()
    {
        Console.WriteLine("[ad] menu-return ad would show");
    }

    public void ShowEndSpin()
    {
        Console.WriteLine("[ad] end-of-spin ad would show");
    }
}
