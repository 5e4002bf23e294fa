// Stand-in for the third-party board LED SDK the support library (SupportModule) wraps. No board
// is driven: the last effect and colour are kept and printed.
using System;

namespace SupportModule
{
    public static class MB
    {
        public static string Effect = "";
        public static byte[] Color = new byte[3];

        public static void AuraNoanimation(byte r, byte g, byte b)
        {
            Set("Static", r, g, b);
        }

        public static void AuraBreathing(byte r, byte g, byte b)
        {
            Set("Breathing", r, g, b);
        }

        public static void AuraFlashing(byte r, byte g, byte b)
        {
            Set("Flashing", r, g, b);
        }

        private static void Set(string effect, byte r, byte g, byte b)
        {
            Effect = effect;
            Color = new byte[] { r, g, b };
            Console.WriteLine("Board LED: {0} {1},{2},{3}", effect, r, g, b);
        }
    }
}
