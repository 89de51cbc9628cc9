/*
 * Sine-based curve around 1, plus console loops that print its samples and plain sine and cosine
 * values.
 */
using System;

namespace AdvGame.View.Forms.Arena
{
    public class t
    {
        private void test()
        {
            for (int i = 0; i < 3 * 100f; i += 41)
            {
                var e = EaseIn(i, 0.95f, 0.1f, 3 * 100f);
                System.Console.WriteLine("{0} {1}",i,e);
            }
        }

        /// <summary>
        /// Returns 1 + (c/2)·sin(2π·t/d + π). With c = 0.1 and d = 300, t = 75 gives 0.95 and t = 0
        /// gives 1.
        /// </summary>
        public static float EaseIn(float t, float b, float c, float d)
        {
           return (float)(Math.Sin(t / d * Math.PI*2 + Math.PI)*(c/2.0f)) + 1;

        }

        private void test2()
        {
            for (float i = 0f; i < Math.PI * 2f; i += .1f)
            {
                float r = i;

                System.Console.WriteLine("i={0} r={1} e={2}  e={3}",i,r,Math.Cos(r),Math.Sin(i));
            }
        }
    }
}
