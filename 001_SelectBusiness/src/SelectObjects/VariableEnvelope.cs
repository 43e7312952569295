/*
 * Models a variable-speed operating envelope built from the base envelope plus a list of per-speed
 * envelopes kept in ascending speed order. add sends even-numbered points to the base envelope's
 * own min/max lists and odd-numbered points into the per-speed envelope that matches their speed.
 * It also widens minSpeed and maxSpeed as it goes. inside checks speed limits first, then tests
 * either the base envelope directly or a speed envelope from getSpeedEnvelope. That envelope is
 * copied or linearly interpolated between the two envelopes around the requested speed and cached
 * in speedEnvelope. When useRPM is set, incoming speeds are multiplied by 60 before any comparison
 * with stored speeds.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace SelectBusiness.SelectObjects
{
    public class VariableEnvelope:Envelope
    {
        /// <summary>
        /// Single reused envelope; each getSpeedEnvelope call that misses the cache overwrites its
        /// point lists and speed.
        /// </summary>
        public Envelope speedEnvelope;
        /// <summary>
        /// Per-speed envelopes, kept sorted by ascending speed by add; getSpeedEnvelope's
        /// bracketing search depends on that order.
        /// </summary>
        protected List<Envelope> envelopes;

        /// <summary>
        /// The base band runs from speed up to hiSpeed; hiSpeed and maxSpeed start at spd, and
        /// minSpeed stays 0 until a point is added.
        /// </summary>
        public VariableEnvelope( EnvelopeType aHeader, int aNumber, int spd, bool isRPM )
            : base( aHeader, aNumber )
        {
            speedEnvelope = new Envelope( aHeader, aNumber );
            envelopes = new List<Envelope>();
            hiSpeed = spd;
            maxSpeed = spd;
            useRPM = isRPM;
        }

        public int hiSpeed { get; set; }
        public int minSpeed { get; set; }
        public int maxSpeed { get; set; }
        public override bool isVS()
        {
            return true;
        }

        /// <summary>
        /// True only when the converted speed lies in the base band, speed through hiSpeed
        /// inclusive.
        /// </summary>
        public override bool isMaximal( double spd )
        {
            // Converts per-second input to per-minute to match stored speeds, e.g. 50 becomes
            // 3000.
            if ( useRPM )
                spd = spd*60;
            return ((spd >= speed) && (spd <= hiSpeed));
        }

        /// <summary>
        /// Odd point numbers build per-speed envelopes; even numbers extend this envelope's own min
        /// or max hull and set its speed.
        /// </summary>
        public override void add( EnvPoint pt )
        {
            Envelope newEnv = null;
            if ( pt.number%2 != 0 )
            {
                //see if this point belongs with an existing envelope
                bool added = true;
                int i = 0;
                // Walks the sorted list until the point joins an envelope of equal speed or a new
                // envelope is inserted before the first faster one; despite its name, added stays
                // true only while nothing has been placed.
                while ( (i < envelopes.Count) && (added != false) )
                {
                    newEnv = envelopes[i];
                    if ( newEnv.speed == pt.speed )
                    {
                        newEnv.add( pt );
                        added = false;
                    }
                    else if ( newEnv.speed > pt.speed )
                    {
                        newEnv = new Envelope( header, pt.number );
                        newEnv.speed = pt.speed;
                        newEnv.useRPM = useRPM;
                        newEnv.add( pt );
                        //add in place to keep sorted by ascending speed
                        envelopes.Insert( i, newEnv );
                        added = false;
                    }
                    else
                    {
                        i++;
                    }
                }
                // No envelope was at least as fast, so the new envelope is appended at the end,
                // keeping the list sorted.
                if ( added )
                {
                    newEnv = new Envelope( header, pt.number );
                    newEnv.speed = pt.speed;
                    newEnv.useRPM = useRPM;
                    newEnv.add( pt );
                    envelopes.Add( newEnv );
                }
                // A minSpeed of 0 means unset, so the first point always sets it; speeds are
                // rounded to whole numbers when stored.
                if ( (minSpeed == 0) || (newEnv.speed < minSpeed) )
                    minSpeed = (int) Math.Round( newEnv.speed );
                if ( newEnv.speed > maxSpeed )
                    maxSpeed = (int) Math.Round( newEnv.speed );
            }
            else
            {
                if ( pt.isMin )
                    envMin.Add( pt );
                else
                    envMax.Add( pt );
                // Each even point overwrites the base speed, so the last one added decides it.
                speed = pt.speed;
                if ( speed > maxSpeed )
                    maxSpeed = (int) Math.Round( speed );
                if ( (minSpeed == 0) || (speed < minSpeed) )
                    minSpeed = (int) Math.Round( speed );
            }
        }

        public override Envelope DisplayEnvelope
        {
            get { return this; }
        }

        /// <summary>
        /// Rejects speeds below minSpeed or above maxSpeed with LowSpeed or HighSpeed. Otherwise it
        /// tests the point against the base envelope inside the base band, or against a speed
        /// envelope elsewhere. The raw spd, not the converted one, goes to getSpeedEnvelope, which
        /// does its own conversion.
        /// </summary>
        public virtual ErrorCode inside( double ct, double et, char glide, double spd )
        {
            double testSpd = spd;
            if ( useRPM )
                testSpd = spd*60;
            if ( testSpd < minSpeed )
                return ErrorCode.LowSpeed;
            if ( testSpd > maxSpeed )
                return ErrorCode.HighSpeed;
            if ( (testSpd <= hiSpeed) && (testSpd >= speed) )
            {
                return inside( ct, et, glide ); //speed is between minSpeed and hiSpeed range
            }
            // Inside [minSpeed, maxSpeed], so getSpeedEnvelope takes one of its copy or
            // interpolation branches and does not return null here.
            Envelope newEnv = getSpeedEnvelope( spd );
            return newEnv.inside( ct, et, glide );
        }

        /// <summary>
        /// Returns the cached envelope if its speed equals the converted request. Otherwise it
        /// copies the base envelope for the base band, or the first or last per-speed envelope at
        /// exactly minSpeed or maxSpeed. Between those it interpolates, and outside them it returns
        /// null.
        /// </summary>
        public override Envelope getSpeedEnvelope( double spd )
        {
            double speed = spd;
            if ( useRPM )
                speed = spd*60;
            if ( speedEnvelope.speed == speed )
            {
                //speed envelope already loaded
                return speedEnvelope;
            }
            if ( (speed >= this.speed) && (speed <= hiSpeed) )
            {
                // copyEnvelope sets the cached speed to this.speed, not the requested speed, so
                // later requests elsewhere in the base band miss the cache and copy again.
                copyEnvelope( this );
            }
            else if ( speed == minSpeed )
            {
                copyEnvelope( envelopes.First() );
            }
            else if ( speed == maxSpeed )
            {
                copyEnvelope( envelopes.Last() );
            }
            else if ( (speed > minSpeed) && (speed < maxSpeed) )
            {
                Envelope BelowOne = null;
                Envelope AboveOne = null;
                Envelope Testenv;
                bool added = true;
                // Leaves BelowOne as the last envelope slower than the request and AboveOne as the
                // first envelope at or above it.
                for ( int i = 0; (i < envelopes.Count) && (added != false); i++ )
                {
                    //cycle through each envelope in order of lowest to highest speed
                    Testenv = envelopes[i];
                    if ( Testenv.speed < speed )
                        BelowOne = Testenv;
                    else if ( Testenv.speed >= speed )
                    {
                        AboveOne = Testenv;
                        added = false;
                    }
                }
                // When one side is missing, or the pair straddles the base band, the base envelope
                // stands in for it. Its hiSpeed serves as the lower speed and its speed as the
                // upper one.
                double lowSpd = 0, highSpd = 0;
                //save the specified speed if between min and max speed.
                if ( BelowOne == null )
                {
                    //below minSpeed of liquid line so no belowOne envelope.
                    highSpd = AboveOne.speed;
                    BelowOne = this;
                    lowSpd = hiSpeed;
                }
                else if ( AboveOne == null )
                {
                    //above maxSpeed of liquid line so no AboveOne envelope.
                    lowSpd = BelowOne.speed;
                    AboveOne = this;
                    highSpd = this.speed;
                }
                else
                {
                    //normal situation, specified speed between speed envelopes
                    lowSpd = BelowOne.speed;
                    highSpd = AboveOne.speed;
                    // The neighbours lie on opposite sides of the base band, so the side nearer
                    // the request is swapped for the base envelope.
                    if ((lowSpd < this.speed) && (highSpd > hiSpeed)) //AboveOne or BelowOne is the same as "this"
                    {
                        //need to reset one of above or below
                        if (speed < this.speed)
                        {
                            AboveOne = this;
                            highSpd = this.speed;
                        }
                        else
                        {
                            BelowOne = this;
                            lowSpd = hiSpeed;
                        }
                    }
                }
                // Fraction of the way from lower to upper speed, e.g. lowSpd 3000, highSpd 4000
                // and speed 3250 give 0.25.
                double scale = ((speed - lowSpd)/(highSpd - lowSpd));
                //now setup the speed envelope's hull points and append 
                //envelope values before max (liquid) envelope temperatures
                setEnvPoints(BelowOne.envMin, AboveOne.envMin, speedEnvelope.envMin, speed, scale, true );
                setEnvPoints(BelowOne.envMax, AboveOne.envMax, speedEnvelope.envMax, speed, scale, false);
                // Recording the requested speed lets a repeat call at the same speed return the
                // cache.
                speedEnvelope.speed = speed;
            }
            else
            {
                //didn't extract any data from envelopes, clear out old data.
                return null;
            }
            return speedEnvelope;
        }

        /// <summary>
        /// Pairs the two hulls' points by index and interpolates each pair by factor. When one list
        /// runs out, its last point is reused: lists of 3 and 5 points pair as (0,0), (1,1), (2,2),
        /// (2,3), (2,4) and give 5 points. If either list is empty, the result is left empty.
        /// </summary>
        private void setEnvPoints(List<EnvPoint> llBelow, List<EnvPoint> llAbove, List<EnvPoint> theList, double spd, double factor, bool isMin)
        {
            theList.Clear();
            if ((llBelow.Count > 0) && (llAbove.Count > 0))
            {
                int lowPtr = 0;
                int highPtr = 0;
                bool data = true;
                while (data == true)
                {
                    EnvPoint eBelow = llBelow[lowPtr];
                    EnvPoint eAbove = llAbove[highPtr];
                    double newCond = (factor * (eAbove.cond - eBelow.cond)) + eBelow.cond;
                    double newEvap = (factor * (eAbove.evap - eBelow.evap)) + eBelow.evap;
                    // Interpolated points get glide 'N', number 0 and the target speed.
                    EnvPoint testEP = new EnvPoint(newCond, newEvap, isMin, 'N', 0, spd);
                    theList.Add(testEP);
                    bool lowMorePoints = lowPtr + 1 < llBelow.Count;
                    bool highMorePoints = highPtr + 1 < llAbove.Count;
                    if (lowMorePoints && highMorePoints == true)
                    {
                        highPtr++;
                        lowPtr++;
                    }
                    else if (lowMorePoints == true)
                    {
                        lowPtr++;
                    }
                    else if (highMorePoints == true)
                    {
                        highPtr++;
                    }
                    else
                    {
                        data = false;
                    }
                }
            }
        }

        /// <summary>
        /// Replaces the cached envelope's points with the source's points and takes the source's
        /// speed.
        /// </summary>
        private void copyEnvelope( Envelope env )
        {
            speedEnvelope.envMin.Clear();
            speedEnvelope.envMax.Clear();
            foreach ( EnvPoint ep in env.envMin )
            {
                speedEnvelope.envMin.Add( ep );
            }
            foreach ( EnvPoint ep in env.envMax )
            {
                speedEnvelope.envMax.Add( ep );
            }
            speedEnvelope.speed = env.speed;
        }
    }
}
