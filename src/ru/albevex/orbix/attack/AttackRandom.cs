/*
 * Wraps a seeded System.Random so that battle randomness can be repeated. Every seeding and every
 * request is logged to the test logger so runs can be compared. Init sets the seed before values
 * are drawn, and each Range overload seeds with 1 itself if Init was never called.
 */
using System;
using Albevex.Common;

namespace ru.albevex.orbix.attack
{
    public class AttackRandom
    {
        System.Random randomGenerator;

        int seed;

        private ITestLogger logger;

        string test;

        public AttackRandom(ITestLogger logger)
        {
            this.logger = logger;
        }

        public void Init( int seed)
        {
            this.seed = seed;
            this.test = string.Empty;
            this.randomGenerator = new System.Random( seed);
            logger.AddLog("AttackRandom.Init", seed.ToString());
        }


        /// <summary>
        /// The upper bound is exclusive, as with System.Random.Next: Range(0, 3) gives 0, 1 or 2.
        /// </summary>
        public int Range( int min, int max)
        {
            logger.AddLog(
                "AttackRandom.Range", 
                "min = " + min + " max = " + max
            );

            if( this.randomGenerator == null)
                this.Init( 1);

            int value =  this.randomGenerator.Next( min, max);
            
            return value;
        }

         public float Range( float min, float max)
        {
            logger.AddLog(
                "AttackRandom.Range", 
                "min = " + min + " max = " + max
            );

            if( this.randomGenerator == null)
                this.Init( 1);

            float randFloat = (float) this.randomGenerator.NextDouble();
            // Maps a draw in [0, 1) onto the range: min 2, max 4 and a draw of 0.25 give 2.5.
            return min + ( max - min) * randFloat; 
        }
        public void DisplayTest()
        {
        }

        public int GetSeed()
        {
            return this.seed;
        }
    }
}
