/*
 * Returns an int in [min, max), where max is exclusive, from a new System.Random. Each call seeds
 * it with four cryptographically random bytes read as an Int32.
 */
using System;
using System.Security.Cryptography;

namespace Race
{
    public static class RandomUtil
    {
        public static int getRandomInteger(int min, int max)
        {
            int seed = getRandomSeed();
            Random rand = new Random(seed);
            return rand.Next(min, max);
        }

        private static int getRandomSeed()
        {
            byte[] bytes = new byte[4];
            using (RNGCryptoServiceProvider rng = new RNGCryptoServiceProvider())
            {
                rng.GetBytes(bytes);
            }
            return BitConverter.ToInt32(bytes, 0);
        }
    }
}
