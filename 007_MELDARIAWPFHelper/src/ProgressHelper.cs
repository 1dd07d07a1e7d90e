/*
 * Tracks progress toward a fixed total: callers feed increments through Add and read Percentage as
 * a whole number.
 */
using System;

namespace MELDARIA.WPFHelper
{
    public class ProgressHelper
    {
        private long m_nCurrentPos = 0;
        private long m_nTotalSize = 0;

        public ProgressHelper(long nTotalSize)
        {
            m_nTotalSize = nTotalSize;
            m_nCurrentPos = 0;
        }

        public int Percentage
        {
            get
            {
                if (m_nTotalSize == 0)
                {
                    return 0;
                }

                // Integer division truncates, so 333 of 1000 gives 33. Clamping to 0..100 keeps
                // negative deltas or overshoot within range.
                int nPer = Convert.ToInt32(m_nCurrentPos * 100 / m_nTotalSize);
                if (nPer < 0)
                {
                    nPer = 0;
                }
                else if (nPer > 100)
                {
                    nPer = 100;
                }
                return nPer;
            }
        }

        public void Add(long nDelta)
        {
            m_nCurrentPos += nDelta;
        }
    }
}
