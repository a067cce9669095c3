using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace BE
{
    /// <summary>
    /// A number kept within min..max and shown in UI texts in a format, e.g. "#,##0".
    /// </summary>
    public class BENumber
    {
        public enum IncType
        {
            VALUE
        }

        string format;
        double min;
        double max;
        double target;
        List<Text> texts = new List<Text>();

        public BENumber(IncType type, string format, float min, float max, float value)
        {
            this.format = format;
            this.min = min;
            this.max = max;
            target = value;
        }

        public void AddUIText(Text text)
        {
            texts.Add(text);
            text.text = target.ToString(format);
        }

        public void ChangeTo(double value)
        {
            target = System.Math.Min(max, System.Math.Max(min, value));
        }

        public void ChangeDelta(double delta)
        {
            ChangeTo(target + delta);
        }

        public double Target()
        {
            return target;
        }

        // Called once a frame: every text shows the value.
        public void Update()
        {
            foreach (Text text in texts)
                text.text = target.ToString(format);
        }
    }
}
