/*
 * Builds operating envelopes for an intermediate loading by linear interpolation between envelopes
 * known at a lower and an upper loading. Envelopes are paired by list index, and each envelope's
 * min and max point lists are interpolated separately by SetEnvPoints. The result keeps the lower
 * envelope's header and number.
 */
using System.Collections.Generic;
using SelectBusiness;

namespace SelectBusiness.SelectObjects
{
    public class DigitalEnvelope
    {
        public static List<Envelope> GetInterpolatedEnvelopes(List<Envelope> lowerEnvelopes, int lowerLoading, List<Envelope> upperEnvelopes, int upperLoading, int loading)
        {
            // The two loadings must differ; for lower 25, upper 100 and loading 50 the factor is
            // 25 / 75 ≈ 0.333.
            var factor = (loading - (double)lowerLoading) / (upperLoading - lowerLoading);

            var interpolatedEnvList = new List<Envelope>();

            // upperEnvelopes needs at least as many entries as lowerEnvelopes; any extra upper
            // envelopes are ignored.
            for (int i = 0; i < lowerEnvelopes.Count; i++)
            {
                var env = new Envelope(lowerEnvelopes[i].header, lowerEnvelopes[i].number);
                env.envMin.Clear();
                env.envMax.Clear();
                SetEnvPoints(lowerEnvelopes[i].envMin, upperEnvelopes[i].envMin, env.envMin, factor, true);
                SetEnvPoints(lowerEnvelopes[i].envMax, upperEnvelopes[i].envMax, env.envMax, factor, false);
                interpolatedEnvList.Add(env);
            }

            return interpolatedEnvList;
        }

        /// <summary>
        /// Both indices advance together while both lists have points left; once one list runs out,
        /// its last point is paired with each remaining point of the other. With 3 points below and
        /// 5 above the pairs are (0,0), (1,1), (2,2), (2,3), (2,4), giving 5 points. If either list
        /// is empty, the output stays empty.
        /// </summary>
        private static void SetEnvPoints(List<EnvPoint> llBelow, List<EnvPoint> llAbove, List<EnvPoint> theList, double factor, bool isMin)
        {
            theList.Clear();
            if (llBelow.Count > 0 && llAbove.Count > 0)
            {
                int indexLower = 0;
                int indexUpper = 0;

                bool go = true;
                while (go)
                {
                    var ptBelow = llBelow[indexLower];
                    var ptAbove = llAbove[indexUpper];

                    // A factor of 0 reproduces the lower point and a factor of 1 reproduces the
                    // upper point.
                    var newCondensing = factor * (ptAbove.cond - ptBelow.cond) + ptBelow.cond;
                    var newEvap = factor * (ptAbove.evap - ptBelow.evap) + ptBelow.evap;

                    var point = new EnvPoint(newCondensing, newEvap, isMin, 'N', 0, 0);
                    theList.Add(point);
                    var moreLower = (indexLower + 1) < llBelow.Count;
                    var moreIndex = (indexUpper + 1) < llAbove.Count;

                    if (moreLower && moreIndex)
                    {
                        indexUpper += 1;
                        indexLower += 1;
                    }
                    else if (moreLower)
                    {
                        indexLower += 1;
                    }
                    else if (moreIndex)
                    {
                        indexUpper += 1;
                    }
                    else
                        go = false;
                }
            }
        }

    }
}
