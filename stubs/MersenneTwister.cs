// Stand-in for NPack's MersenneTwister: the members the scripts call, handing the generator on to
// MathNet.Numerics' MersenneTwister, seeded from the key.
namespace NPack
{
    public class MersenneTwister
    {
        private MathNet.Numerics.Random.MersenneTwister m_cGenerator;

        public MersenneTwister(int[] key)
        {
            int seed = 0;
            foreach (int part in key)
            {
                seed = seed * 31 + part;
            }
            m_cGenerator = new MathNet.Numerics.Random.MersenneTwister(seed);
        }

        /// <summary>
        /// A number in [0, 1).
        /// </summary>
        public double NextDouble()
        {
            return m_cGenerator.NextDouble();
        }
    }
}
