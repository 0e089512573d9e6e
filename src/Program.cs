/*
 * Flies a lander by polling the simulator until it returns a final message, sending at each step
 * the engine flags decided on the previous step. Steering compares a prediction of the horizontal
 * touchdown point with the zone half-width, fires a side engine toward the zone, and adds the up
 * engine when side thrust alone can't reach it. A vertical check also fires the up engine to limit
 * touchdown speed. Each step is logged to the console and Log.txt.
 */
using System;
using System.IO;


namespace Autopilot
{
    class Program
    {
        /// <summary>
        /// Created in Main before any OutLine call; AutoFlush writes each line to Log.txt
        /// immediately.
        /// </summary>
        static StreamWriter writer;

        static void Main(string[] args)
        {
            FileStream fs = new FileStream("Log.txt", FileMode.Create);
            writer = new StreamWriter(fs) { AutoFlush = true };

            string server = args[0];
            double speed = double.Parse(args[1]);

            FlyState st = new FlyState(server, "start");
            bool up = false, left = false, right = false;

            // The request carries the flags from the previous iteration, all 0 the first time, so
            // each decision takes effect one step later; the loop ends when the reply's first line
            // isn't an id.
            while ((st = new FlyState(server, "stav?id=" + st.id + "&nahoru=" + BoolChar(up) + "&doleva=" +
                                                        BoolChar(left) + "&doprava=" + BoolChar(right))).done == null)
            {
                // Flags are recomputed from scratch each step; none carries over.
                up = left = right = false;

                double l = LandingX(st.x, st.y, st.vx, st.vy);

                // Landing short of -land: push right, and if even the right engine's extra 3*t*t
                // wouldn't reach the zone, also fire up to lengthen the flight.
                if (l < -st.land)
                {
                    right = true;

                    if (LandingXRight(st.x, st.y, st.vx, st.vy) < -st.land)
                    {
                        up = true;
                    }
                }
                else if (l > st.land)
                {
                    left = true;
                    if (LandingXLeft(st.x, st.y, st.vx, st.vy) > st.land)
                    {
                        up = true;
                    }
                }
                else
                {
                    // Amortizace:
                    if (st.vx > 5)
                    {
                        // Already on target: brake any horizontal speed beyond 5 with the opposing
                        // engine.
                        left = true;
                    }
                    else if (st.vx < -5)
                    {
                        right = true;
                    }


                }

                // Time left to touchdown; if the vertical speed reached by then (vy + 3*timeLeft)
                // would be below -4.7, the up engine fires regardless of the steering above.
                double timeLeft = PosQuadratic(-3.5, st.vy, st.y);

                if (timeLeft*3 + st.vy < -4.7)
                    up = true;


                OutLine("");
                OutLine("Landing: " + l);
                OutLine("Landing radius:" + st.land);
                OutLine("x = " + st.x + ", y = " + st.y);
                OutLine("vx = " + st.vx + ", vy = " + st.vy);
                OutLine("Fuel: " + st.fuel);
                OutLine("Motory nahoru, doleva, doprava:" + BoolChar(up) + BoolChar(left) + BoolChar(right));
            }
            OutLine(st.done);
            
            Console.ReadLine();

            writer.Close();
            fs.Close();

        }

        static char BoolChar(bool b)
        {
            return b ? '1' : '0';
        }

        static void OutLine(string line)
        {
            Console.WriteLine(line);
            writer.WriteLine(line);
        }

        /// <summary>
        /// Returns the smaller positive root of a*t^2 + b*t + c = 0. With a = -3.5 this is the time
        /// until height c falls to zero under constant downward acceleration 3.5, e.g. vy = 0, y =
        /// 14 gives t = 2. Returns 0 when neither root is positive, as height c is then already at
        /// or below zero.
        /// </summary>
        static double PosQuadratic(double a, double b, double c)
        {
            double discr = b * b - 4 * a * c;
            double half = -b / 2 / a;
            // When discr is negative, Math.Sqrt returns NaN, both comparisons below are false and
            // 0 is returned.
            double move = Math.Sqrt(discr) / 2 /a;
            double s1 = half - move;
            double s2 = half + move;

            if (s1 > 0)
                return s1;
            else if (s2 > 0)
                return s2;
            else
                return 0;
        }
        
 
        /// <summary>
        /// Horizontal touchdown position if vx stays constant until y reaches zero.
        /// </summary>
        static double LandingX(double x, double y, double vx, double vy)
        {
            double t = PosQuadratic(-3.5, vy, y);
            return x + vx * t;
        }

        /// <summary>
        /// Same prediction with the right engine's effect added as 3*t*t, e.g. x = -20, vx = 0, t =
        /// 2 gives -8.
        /// </summary>
        static double LandingXRight(double x, double y, double vx, double vy)
        {
            double t = PosQuadratic(-3.5, vy, y);
            return x + vx * t + 3*t*t;
        }

        /// <summary>
        /// Mirror of LandingXRight, subtracting 3*t*t for the left engine.
        /// </summary>
        static double LandingXLeft(double x, double y, double vx, double vy)
        {
            double t = PosQuadratic(-3.5, vy, y);
            return x + vx * t - 3 * t * t;
        }
    }
}
