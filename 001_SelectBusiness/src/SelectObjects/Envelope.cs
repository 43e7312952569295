using System;
using System.Linq;
using System.Collections.Generic;

namespace SelectBusiness.SelectObjects
{
    // class used to define envelopes/limits
    public class Envelope
    {
        /// <summary>
        /// Tolerance for the boundary tests in inside and getMinEvap. A point up to 0.00001 past a
        /// limit still counts as inside, so values lying on a boundary pass despite rounding.
        /// </summary>
        private const double epsilon = 0.00001;

        // define control of the operating envelope.
        public enum EnvelopeNameStringType
        {
            /// <summary>
            /// These numbers are the control codes read from header.control and must keep their
            /// values. A code with no member here casts without error and falls to the default
            /// branch of each switch.
            /// </summary>
            Ok = 1,
            OKwithfan = 2,
            Engineeringonly = 3,
            Engineeringwithfan = 4,
            Maximumpowerlimit = 5,
            Liquidinjection = 6,
            Limitedsuperheat = 7,
            Liquidinjwithaddcoolingandfan = 8,
            Liquidinjectionwithaddcooling = 9,
            OemEnvelope = 10,
            VariablespeedenvelopeMaximal = 11,
            Variablespeedenvelope = 12,
            Voltagelimit = 13,
            Pressureenvelope = 15,
            Pressureenvelopewithfan = 16,
            WorkinglimitEnvLimitinsubcool = 17,
            OemWetInjec = 18,
            PressureenvelopeVsMaxLimit = 19,
            PressureenvelopeVsCutOff = 20,
            MaxEvapLimit = 21,
            Asercom = 22,
            AsercomWithFan = 23,
            VapourInjection = 24,
            AsercomPressure = 26,
            ControlledDischarge = 27
        }

        /// <summary>
        /// Each list is read in insertion order as one boundary line. The methods below expect
        /// points to run from lowest to highest cond, with the First points closing the low end and
        /// the Last points the high end.
        /// </summary>
        public List<EnvPoint> envMin; // minima (lower) points of envelopes
        public List<EnvPoint> envMax; // maxima (upper) points of envelopes

        public EnvelopeType header; // define envelope header information

        public Envelope()
        {
            // Both lists exist from construction on, so the methods test Count and never null.
            envMin = new List<EnvPoint>();
            envMax = new List<EnvPoint>();
            speed = 0;
            isPressure = false;
            useRPM = false;
        }

        /// <summary>
        /// Chains to the default constructor so the lists and defaults are set before the header is
        /// stored.
        /// </summary>
        public Envelope(EnvelopeType aHeader, int aNumber) : this()
        {
            header = aHeader;
            number = aNumber;
        }

        /// <summary>
        /// The base envelope shows itself and reports neither variable-speed nor digital.
        /// Subclasses may override these.
        /// </summary>
        public virtual Envelope DisplayEnvelope
        {
            get { return this; }
        }

        public virtual bool isVS()
        {
            return false;
        }

        public virtual bool isDigital()
        {
            return false;
        }

        public bool isPressure { get; set; }

        // adds points to the envelope
        public virtual void add(EnvPoint pt)
        {
            // The isMin flag at add time decides the list, and the order of calls becomes the
            // order along that boundary.
            if (pt.isMin)
            {
                envMin.Add(pt);
            }
            else
            {
                envMax.Add(pt);
            }
        }

        public bool AdditionalCoolingRequired
        {
            get
            {
                // Only codes 2, 4, 8, 9 and 16 need extra cooling. Every other code returns false,
                // including codes with no enum member.
                var ec = (EnvelopeNameStringType)header.control;
                switch (ec)
                {
                    case EnvelopeNameStringType.OKwithfan:
                    case EnvelopeNameStringType.Engineeringwithfan:
                    case EnvelopeNameStringType.Liquidinjwithaddcoolingandfan:
                    case EnvelopeNameStringType.Liquidinjectionwithaddcooling:
                    case EnvelopeNameStringType.Pressureenvelopewithfan:
                        return true;
                }
                return false;
            }
        }

        public bool IsAsercomEnvelope
        {
            get
            {
                // A missing header is read as not Asercom instead of failing.
                if (header == null)
                    return false;
                var ec = (EnvelopeNameStringType)header.control;

                return ec == EnvelopeNameStringType.Asercom
                    || ec == EnvelopeNameStringType.AsercomWithFan
                    || ec == EnvelopeNameStringType.AsercomPressure;
            }
        }

        // name of the envelope
        public string EnvelopeName
        {
            get
            {
                if (header != null)
                {
                    // double.ToString uses the current culture, so the decimal separator in the
                    // name follows the thread's culture.
                    string s = header.gastemp.ToString();
                    var ec = (EnvelopeNameStringType)header.control;

                    // Limitedsuperheat puts the value after the key with a K suffix,
                    // ControlledDischarge shows no value, and every other control leads with the
                    // value. For example, gastemp 20 with Limitedsuperheat gives
                    // "[key.EnvelopeName_Limitedsuperheat] 20K". A code with no enum member prints
                    // as its bare number.
                    switch (ec)
                    {
                        case EnvelopeNameStringType.Limitedsuperheat:
                            return $"[key.EnvelopeName_{ec}] {s}K";
                        case EnvelopeNameStringType.ControlledDischarge:
                            return $"[key.EnvelopeName_{ec}]";
                        default:
                            // header.SGR selects the SGR_ variant of the key.
                            return header.SGR ? $"{s} [key.EnvelopeName_SGR_{ec}]" : $"{s} [key.EnvelopeName_{ec}]";
                    }
                }
                return "** HEADER DATA MISSING **";
            }
        }

        // determines if a point lies within the envelope polygon
        // returns true or false
        // ct - condensing (discharge) temperature
        // et - evaporating (suction) temperature
        // glide - define treatment of temperature glides in envelope
        public ErrorCode inside(double ct, double et, char glide)
        {
            // see if the envelope is empty, if it is, then computation is not required.
            if (envMin.Count == 0 || envMax.Count == 0)
            {
                return ErrorCode.NoEnvelope;
            }

            // examine the maximum cooling limits ( superheat compressor regime limits )
            // examine minimum cooling limits
            EnvPoint pt = envMin.First();
            // Limits are checked in the order low cond, high cond, low evap, high evap. Only the
            // first limit crossed is returned, so a point outside two limits reports one of them.
            double cond1 = pt.getCond(glide);
            double cond;
            double evap1 = pt.getEvap(glide);

            pt = envMax.First();
            double cond2 = pt.getCond(glide);
            double evap2 = pt.getEvap(glide);

            // if condensing temperature is lower than the lowest point on the envelope
            if (ct + epsilon < cond1 && ct + epsilon < cond2)
            {
                return ErrorCode.LowCond;
            }

            // The low condensing limit is the straight line from the first min point to the first
            // max point, taken at et. For example, (evap -40, cond 20) to (evap 10, cond 30) at et
            // -15 gives cond = 20 - 25 * (-10) / 50 = 25.
            if (evap1 != evap2)
            {
                cond = cond1 - (et - evap1) * (cond1 - cond2) / (evap2 - evap1);
            }
            else
            {
                // Both first points share one evap, so the edge is vertical and the lower of the
                // two conds is used as the limit.
                cond = cond1 < cond2 ? cond1 : cond2;
            }

            if (ct + epsilon < cond)
            {
                return ErrorCode.LowCond;
            }

            // examine maximum cooling limits
            pt = envMin.Last();
            cond1 = pt.getCond(glide);
            evap1 = pt.getEvap(glide);

            pt = envMax.Last();
            cond2 = pt.getCond(glide);
            evap2 = pt.getEvap(glide);

            // if condensing temperature is higher than the highest point on the envelope
            if (ct - epsilon > cond1 && ct - epsilon > cond2)
            {
                return ErrorCode.HighCond;
            }

            // The same interpolation on the line joining the last min and last max points gives
            // the high condensing limit at et.
            if (evap1 != evap2)
            {
                cond = cond1 - (et - evap1) * (cond1 - cond2) / (evap2 - evap1);
            }
            else
            {
                // With equal evaps the higher cond is taken as the limit.
                cond = cond1 > cond2 ? cond1 : cond2;
            }

            if (ct - epsilon > cond)
            {
                return ErrorCode.HighCond;
            }


            // examine the maximum cooling limits ( superheat compressor regime limits )
            // examine minimum cooling limits
            pt = envMin.First();
            // Walks envMin one segment at a time, from the previous point to point tmpIntN, and
            // stops at the first point whose cond is not below ct. That segment spans ct.
            cond1 = pt.getCond(glide);
            evap1 = pt.getEvap(glide);
            int tmpIntN = 1;
            bool envMinFlag = false;
            while (tmpIntN < envMin.Count && !envMinFlag)
            {
                pt = envMin[tmpIntN];
                cond2 = pt.getCond(glide);
                evap2 = pt.getEvap(glide);

                if (ct > cond2)
                {
                    tmpIntN++;
                    cond1 = cond2;
                    evap1 = evap2;
                }
                else
                {
                    envMinFlag = true;
                    if (ct == cond2)
                    {
                        // In these loops cond holds an evaporating temperature: the boundary evap
                        // at ct.
                        cond = evap2;
                    }
                    else if (ct < cond2)
                    {
                        // Linear interpolation along the segment. A segment from (cond 20, evap
                        // -40) to (cond 40, evap -30) with ct 30 gives -30 + 10 * (-10) / 20 =
                        // -35.
                        cond = evap2 + (cond2 - ct) * (evap1 - evap2) / (cond2 - cond1);
                    }
                    if (et + epsilon < cond)
                    {
                        return ErrorCode.LowEvap;
                    }
                }
            }
            // if evaporating temperature is lower than the lowest point on the envelope
            if (!envMinFlag)
            {
                // ct lies above every envMin point, so the evap of the last walked point is the
                // lower evap limit.
                if (et + epsilon < evap2)
                {
                    return ErrorCode.LowEvap;
                }
            }

            // examine maximum cooling limits
            pt = envMax.First();
            // Same walk along envMax for the upper evap limit. envMinFlag is reused as the found
            // flag.
            cond1 = pt.getCond(glide);
            evap1 = pt.getEvap(glide);
            tmpIntN = 1;
            envMinFlag = false;
            while (tmpIntN < envMax.Count && !envMinFlag)
            {
                pt = envMax[tmpIntN];
                cond2 = pt.getCond(glide);
                evap2 = pt.getEvap(glide);

                if (ct > cond2)
                {
                    tmpIntN++;
                    cond1 = cond2;
                    evap1 = evap2;
                }
                else
                {
                    envMinFlag = true;
                    if (ct == cond2)
                    {
                        cond = evap2;
                    }
                    else if (ct < cond2)
                    {
                        cond = evap2 + (cond2 - ct) * (evap1 - evap2) / (cond2 - cond1);
                    }

                    if (et - epsilon > cond)
                    {
                        return ErrorCode.HighEvap;
                    }
                }
            }
            // if evaporating temperature is higher than the highest point on the envelope
            if (!envMinFlag)
            {
                // ct lies above every envMax point, so the evap of the last walked point is the
                // upper limit.
                if (et - epsilon > evap2)
                {
                    return ErrorCode.HighEvap;
                }
            }

            return ErrorCode.NoError;
        }

        // determines if the point lies within 1 of the envelope triangles
        // It finds the left over point from the triangle, calculates the height
        // of the triangle at the et and then compares the heights of the triangle
        // and the point to determine if the point lies within the triangle or outside
        // then goes for either the left or right triangle
        public bool isInTriangle(double ct, double et, Char glide)
        {
            bool inTri = false;

            // Only envMin is used here. envMax plays no part in the triangle test.
            if (envMin.Count < 3)
            {
                return inTri; // not enough points for triangle
            }

            // figure out vertices of triangle
            EnvPoint ptMax = envMin.First();
            EnvPoint ptMin = ptMax;
            EnvPoint ptTop = ptMax;
            EnvPoint ptBottom = ptMax;

            // the understanding of left and right in this code is with et on the x axis and ct on the y
            // so the top point of the triangle is greatest cond, bottom is lowest cond, max is rightmost
            // and min is leftmost
            int iCount;
            // One pass finds the highest-cond and lowest-cond points and the lowest-evap and
            // highest-evap points. Because of the else-if, a point that replaces one extreme is
            // not tested against the opposite extreme in the same pass.
            for (iCount = 1; iCount < envMin.Count; iCount++)
            {
                EnvPoint pt = envMin[iCount];

                if (ptMax.getCond(glide) < pt.getCond(glide))
                {
                    ptMax = pt;
                }
                else if (ptMin.getCond(glide) > pt.getCond(glide))
                {
                    ptMin = pt;
                }

                if (pt.getEvap(glide) < ptBottom.getEvap(glide))
                {
                    ptBottom = pt;
                }
                else if (pt.getEvap(glide) > ptTop.getEvap(glide))
                {
                    ptTop = pt;
                }
            }

            // if the point lies outside the topmost and bottom most points or to the left or right
            // it cannot be in the triangle
            if (ct > ptMax.getCond(glide) || ct < ptMin.getCond(glide) ||
                et < ptBottom.getEvap(glide) || et > ptTop.getEvap(glide))
            {
                return inTri; // false
            }

            // calculate the value of the height for the triangle at the et
            // note that order is [rightmost (max) - left (min)]/[top - bottom]
            // otherwise calculation will be wrong.
            double evTri = ptMin.getEvap(glide) - (ct - ptMin.getCond(glide)) /
                                (ptMax.getCond(glide) - ptMin.getCond(glide)) *
                                (ptMin.getEvap(glide) - ptMax.getEvap(glide));

            // if point matches the triangle point
            if (et == evTri)
            {
                // evTri is the evap on the line from ptMin to ptMax at ct. With ptMin (cond 20,
                // evap -10), ptMax (cond 40, evap 10) and ct 30, evTri = -10 - 10 / 20 * (-20) =
                // 0. A point exactly on this line counts as inside.
                inTri = true;
                return inTri;
            }


            // is the point above or below the triangle
            ptMax = null;
            ptMin = null;
            // Among vertices on the same side of that line as et, keeps the nearest one with
            // higher cond (ptMax) and the nearest one with lower cond (ptMin). These two bound the
            // opposite edge at ct.
            for (int j = 0; j < envMin.Count; j++)
            {
                EnvPoint pt = envMin[j];

                // if the point is below or above the triangle point, search for the left or
                // the right over points depending on where the point is above or below
                if (et < evTri && pt.getEvap(glide) < evTri ||
                    et > evTri && pt.getEvap(glide) > evTri)
                {
                    if (pt.getCond(glide) > ct)
                    {
                        if (ptMax == null)
                        {
                            ptMax = pt;
                        }
                        else if (pt.getCond(glide) < ptMax.getCond(glide))
                        {
                            ptMax = pt;
                        }
                    }
                    else if (pt.getCond(glide) < ct)
                    {
                        if (ptMin == null)
                        {
                            ptMin = pt;
                        }
                        else if (pt.getCond(glide) > ptMin.getCond(glide))
                        {
                            ptMin = pt;
                        }
                    }
                    else
                    {
                        // A vertex at exactly ct decides the result directly: the point is inside
                        // if et lies between evTri and that vertex's evap.
                        if (et < evTri && et >= pt.getEvap(glide) ||
                            et > evTri && et <= pt.getEvap(glide))
                        {
                            inTri = true;
                        }
                        return inTri;
                    }
                }
            }

            // calculate the value for the height
            if (ptMin != null && ptMax != null)
            {
                // The edge between the two vertices is evaluated at ct. The point is inside only
                // when et falls strictly between evTri and this edge. If either vertex is missing,
                // the result stays false.
                double evT = ptMin.getEvap(glide) - (ct - ptMin.getCond(glide)) /
                             (ptMax.getCond(glide) - ptMin.getCond(glide)) *
                             (ptMin.getEvap(glide) - ptMax.getEvap(glide));

                if ((et < evTri && et > evT) ||
                    et > evTri && et < evT)
                {
                    inTri = true;
                }
            }

            return inTri;
        }

        private bool isValid()
        {
            return (envMax.Count > 0 && envMin.Count > 0);
        }

        public MeasurementUnits units { get; set; }

        // values for speed envelope, not used for conventional envelopes
        public double speed; // supplied from LP RH0 data as speed in RPM or implied
        public int number;
        public bool useRPM { get; set; } // variable supply in RPM preset to true, false in Hertz

        // get envelope limits
        public bool getEnvelopeLimits(out double minEvap, out double maxEvap, out double minCond, out double maxCond)
        {
            bool returnValue; // set to true if valid limits defined, sets all other values to 0 if there are no limits defined

            // Uses raw cond and evap and ignores glide. Cond limits come only from the first and
            // last points of each list, relying on their order. Evap limits scan every point: the
            // minimum over envMin and the maximum over envMax.
            if (envMin.Count > 0 && envMax.Count > 0)
            {
                returnValue = true;

                // determine the lowest evaporating temperature
                EnvPoint pt = envMin.First();
                minEvap = pt.evap;
                // determine the lowest condensing temperature
                minCond = pt.cond;
                pt = envMax.First();
                if (pt.cond < minCond)
                {
                    minCond = pt.cond;
                }

                // determine the highest evaporating temperature
                maxEvap = pt.evap;
                // determine the highest condensing temperature
                maxCond = envMin.Last().cond;
                if (envMax.Last().cond > maxCond)
                {
                    maxCond = envMax.Last().cond;
                }

                foreach (EnvPoint pt1 in envMin)
                {
                    if (pt1.evap < minEvap)
                    {
                        minEvap = pt1.evap;
                    }
                }
                foreach (EnvPoint pt2 in envMax)
                {
                    if (pt2.evap > maxEvap)
                    {
                        maxEvap = pt2.evap;
                    }
                }
            }
            else
            {
                // With an empty list all outputs are 0 and the return is false, so the return
                // value must be checked before the limits are used.
                returnValue = false;
                minEvap = 0;
                maxEvap = 0;
                minCond = 0;
                maxCond = 0;
            }

            return returnValue;
        }

        // returns the min evap for a given cond
        public virtual double getMinEvap(double cond, Char glide)
        {
            // -999 is returned when there is no envelope, when cond lies below both first points,
            // or when no segment applies.
            double returnValue = -999;

            if (envMin.Count > 0 && envMax.Count > 0)
            {
                EnvPoint pt = envMin.First();
                double maxC2 = pt.getCond(glide);
                double maxE2 = pt.getEvap(glide);

                pt = envMax.First();
                double maxC1 = pt.getCond(glide);
                double maxE1 = pt.getEvap(glide);

                if (cond + epsilon < maxC2 && cond + epsilon < maxC1)
                {
                    return returnValue;
                }
                // When cond is below the first min point only, the line between the first min and
                // first max points is used.
                if (cond + epsilon < maxC2)
                {
                    returnValue = maxE2 + (maxE1 - maxE2) * (maxC2 - cond) / (maxC2 - maxC1);
                    return returnValue;
                }

                // Steps along the boundary, using the previous point as one end of each segment,
                // and interpolates on the first segment whose far end lies above cond.
                for (int i = 1; i < envMin.Count; i++)
                {
                    pt = envMin[i];
                    maxC1 = pt.getCond(glide);
                    maxE1 = pt.getEvap(glide);

                    if (cond < maxC1)
                    {
                        returnValue = maxE2 + (maxE1 - maxE2) * (maxC2 - cond) / (maxC2 - maxC1);
                        return returnValue;
                    }
                    maxE2 = maxE1;
                    maxC2 = maxC1;
                }

                // need to check last value
                pt = envMin.Last();
                maxC1 = pt.getCond(glide);
                maxE1 = pt.getEvap(glide);

                // When cond is past envMin.Last by more than epsilon, the line through the last
                // walked point and envMin.Last is extended out to cond.
                if (cond - epsilon > maxC1)
                {
                    returnValue = maxE2 + (maxE1 - maxE2) * (maxC2 - cond) / (maxC2 - maxC1);
                    return returnValue;
                }
            }
            return returnValue;
        }

        // finds the min cond for a given evap
        public bool getMinCond(double evap, Char glide, out double minCond)
        {
            // A result of 999 with false means no lower cond limit was found for evap.
            minCond = 999;

            if (envMin.Count > 0 && envMax.Count > 0)
            {
                EnvPoint pt = envMin.First();
                double minC2 = pt.getCond(glide);
                double minE2 = pt.getEvap(glide);

                pt = envMax.First();
                double minC1 = pt.getCond(glide);
                double minE1 = pt.getEvap(glide);

                // When evap lies between the first min and first max points, the edge joining them
                // gives the limit. If both points share one evap, the lower cond is used.
                if (evap >= minE2 && evap <= minE1)
                {
                    if (minE2 == minE1)
                    {
                        if (minC2 < minC1)
                        {
                            minCond = minC2;
                        }
                        else
                        {
                            minCond = minC1;
                        }
                    }
                    else
                    {
                        // With first min (evap -40, cond 20), first max (evap 10, cond 30) and
                        // evap -15, this gives 20 + 10 * (-25) / (-50) = 25.
                        minCond = minC2 + (minC1 - minC2) * (minE2 - evap) / (minE2 - minE1);
                    }
                    return true;
                }

                // Below that edge the walk follows envMin. The first entry is met again but
                // matches neither test, because evap is below its evap.
                if (evap < minE2)
                {
                    foreach (EnvPoint pt2 in envMin)
                    {
                        minC1 = pt2.getCond(glide);
                        minE1 = pt2.getEvap(glide);

                        if (evap == minE1)
                        {
                            minCond = minC1;
                            return true;
                        }
                        if (evap > minE1)
                        {
                            if (minE2 == minE1)
                            {
                                if (minC2 < minC1)
                                {
                                    minCond = minC2;
                                }
                                else
                                {
                                    minCond = minC1;
                                }
                            }
                            else
                            {
                                minCond = minC2 + (minC1 - minC2) * (minE2 - evap) / (minE2 - minE1);
                            }
                            return true;
                        }
                        minE2 = minE1;
                        minC2 = minC1;
                    }
                }
                else // evap > minE2
                {
                    foreach (EnvPoint pt1 in envMax)
                    {
                        minC1 = pt1.getCond(glide);
                        minE1 = pt1.getEvap(glide);

                        if (evap == minE1)
                        {
                            minCond = minC1;
                            return true;
                        }
                        if (evap < minE1)
                        {
                            if (minE2 == minE1)
                            {
                                if (minC2 < minC1)
                                {
                                    minCond = minC2;
                                }
                                else
                                {
                                    minCond = minC1;
                                }
                            }
                            else
                            {
                                minCond = minC2 + (minC1 - minC2) * (minE2 - evap) / (minE2 - minE1);
                            }
                            return true;
                        }

                        minE2 = minE1;
                        minC2 = minC1;
                    }
                }
            }
            // Also reached when evap lies beyond every point on the side that was walked.
            return false;
        }

        /// <summary>
        /// Mirrors getMinCond at the high end. It starts from the edge joining the last min and
        /// last max points and walks backward. Segments with equal evaps take the higher cond, and
        /// -999 with false means nothing was found.
        /// </summary>
        public bool getMaxCond(double evap, Char glide, out double maxCond)
        {
            maxCond = -999;

            if (envMin.Count > 0 && envMax.Count > 0)
            {
                EnvPoint pt = envMin.Last();
                double minC2 = pt.getCond(glide);
                double minE2 = pt.getEvap(glide);
                
                pt = envMax.Last();
                double minC1 = pt.getCond(glide);
                double minE1 = pt.getEvap(glide);

                if (evap >= minE2 && evap <= minE1)
                {
                    if (minE2 == minE1)
                    {
                        if (minC2 > minC1)
                        {
                            maxCond = minC2;
                        }
                        else
                        {
                            maxCond = minC1;
                        }
                    }
                    else
                    {
                        maxCond = minC2 + (minC1 - minC2) * (minE2 - evap) / (minE2 - minE1);
                    }
                    return true;
                }

                if (evap < minE2)
                {
                    // Starts at Count - 2 because the last point is already the starting end of
                    // the first segment.
                    for (int i = envMin.Count - 2; i >= 0; i--)
                    {
                        pt = envMin[i];
                        minC1 = pt.getCond(glide);
                        minE1 = pt.getEvap(glide);

                        if (evap == minE1)
                        {
                            maxCond = minC1;
                            return true;
                        }
                        if (evap > minE1)
                        {
                            if (minE2 == minE1)
                            {
                                if (minC2 > minC1)
                                {
                                    maxCond = minC2;
                                }
                                else
                                {
                                    maxCond = minC1;
                                }
                            }
                            else
                            {
                                maxCond = minC2 + (minC1 - minC2) * (minE2 - evap) / (minE2 - minE1);
                            }
                            return true;
                        }

                        minE2 = minE1;
                        minC2 = minC1;
                    }
                }
                else // evap > minE2
                {
                    for (int i = envMax.Count - 2; i >= 0; i--)
                    {
                        pt = envMax[i];
                        minC1 = pt.getCond(glide);
                        minE1 = pt.getEvap(glide);

                        if (evap == minE1)
                        {
                            maxCond = minC1;
                            return true;
                        }
                        if (evap < minE1)
                        {
                            if (minE2 == minE1)
                            {
                                if (minC2 > minC1)
                                {
                                    maxCond = minC2;
                                }
                                else
                                {
                                    maxCond = minC1;
                                }
                            }
                            else
                            {
                                maxCond = minC2 + (minC1 - minC2) * (minE2 - evap) / (minE2 - minE1);
                            }
                            return true;
                        }
                        minE2 = minE1;
                        minC2 = minC1;
                    }
                }
            }
            return false;
        }

        // returns same envelope for constant speed otherwise for variable speed
        // returns envelope for a given speed
        public virtual Envelope getSpeedEnvelope(double spd)
        {
            return this; // base class has no speed dependency hence returns same
        }

        public virtual bool isMaximal(double spd)
        {
            // A constant-speed envelope counts as maximal at every speed.
            return true;
        }

        public static bool isInvalid(Envelope env)
        {
            // True when either point list is empty.
            return !env.isValid();
        }
    }

    // class used to define an envelope point
    public class EnvPoint
    {
        private double Fcond;
        private double Fevap;
        private double FaltCond;
        private double FaltEvap;

        public int perfID;
        public int number; // the line number in LP header No 8-11

        /// <summary>
        /// ct and et are stored as both the primary and the alternate values, and nothing in this
        /// class changes the alternate ones afterwards.
        /// </summary>
        public EnvPoint(double ct, double et, bool min, Char glide, int num, double aSpeed)
        {
            Fcond = ct;
            Fevap = et;
            kind = glide;
            speed = aSpeed;
            isMin = min; // see if the point is the lower (min) or upper (max) point on the envelope
            FaltCond = ct;
            FaltEvap = et;
            number = num;
        }

        public double getCond(Char glide)
        {
            // 'N', or a glide equal to the point's own kind, selects the stored values. Any other
            // glide selects the alternate pair.
            if (glide == 'N' || glide == kind)
            {
                return Fcond;
            }
            return FaltCond; // value computed by composition
        }

        public double getEvap(Char glide)
        {
            if (glide == 'N' || glide == kind)
            {
                return Fevap;
            }
            return FaltEvap;
        }

        public bool isMin { get; set; } // true for minimum point, false for maximum point

        public Char kind { get; set; } // identifies the C5 kind of glide

        public double speed { get; set; } // supplied from LP RH0 value

        /// <summary>
        /// cond and evap ignore glide and always return the primary values.
        /// </summary>
        public double cond
        {
            get { return Fcond; }
        }

        public double evap
        {
            get { return Fevap; }
        }
    }

    // envelope header type. Used for control, controltext and gastemp
    public class EnvelopeType
    {
        public EnvelopeType(string aName, int anID, int aControlCode, bool isSGR, double aGasTemp, double subcooling)
        {
            name = aName;
            index = anID;
            control = aControlCode;
            SGR = isSGR;
            gastemp = aGasTemp;
            subcool = subcooling;
        }

        public string name { get; set; }

        public int index { get; set; }

        public int control { get; set; }

        public bool SGR { get; set; }

        public double gastemp { get; set; }

        public double subcool { get; set; }

        public static int[] FanTypes
        {
            // Builds a new array on each call, so callers cannot change the set. The codes match
            // OKwithfan, Engineeringwithfan, Liquidinjwithaddcoolingandfan,
            // Liquidinjectionwithaddcooling, Pressureenvelopewithfan and AsercomWithFan.
            get { return new[] {2, 4, 8, 9, 16, 23}; }
        }
    }
}
