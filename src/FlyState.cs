/*
 * Fetches one text state from a server by HTTP GET and turns it into position, velocity, fuel and
 * a landing tolerance, all measured from the centre of the landing zone. A first line that isn't
 * an integer is kept in done and nothing else is read.
 */
using System;
using System.IO;
using System.Net;
using System.Globalization;

namespace Autopilot
{
    class FlyState
    {
        public int id;
        public double x, y;
        public double vx, vy;
        public double fuel;
        public double land;

        /// <summary>
        /// Null while the simulation runs; otherwise holds the server's final message.
        /// </summary>
        public string done;

        public FlyState(string server, string request)
        {
            string url = "http://" + server + "/" + request;
            HttpWebRequest webRequest = (HttpWebRequest)WebRequest.Create(url);
            using HttpWebResponse httpWebResponse = (HttpWebResponse)webRequest.GetResponse();
            Stream data = httpWebResponse.GetResponseStream();
            using StreamReader sr = new StreamReader(data);

            string l1 = sr.ReadLine();
            if (!int.TryParse(l1, out id))
            {
                done = l1;
                return;
            }
            done = null;
            string[] l2 = sr.ReadLine().Split(' ');
            x = double.Parse(l2[0], CultureInfo.InvariantCulture);
            y = double.Parse(l2[1], CultureInfo.InvariantCulture) - 10;

            string[] l3 = sr.ReadLine().Split(' ');
            vx = double.Parse(l3[0], CultureInfo.InvariantCulture);
            vy = double.Parse(l3[1], CultureInfo.InvariantCulture);

            fuel = double.Parse(sr.ReadLine(), CultureInfo.InvariantCulture);

            string[] l4 = sr.ReadLine().Split(' ');
            double r1 = double.Parse(l4[0], CultureInfo.InvariantCulture);
            double r2 = double.Parse(l4[1], CultureInfo.InvariantCulture);

            double midx = (r1 + r2) / 2;
            // Example: a zone from 100 to 140 gives midx 120 and land 20 - 10 = 10, then 9 after
            // the margin below, and x = 130 becomes 10.
            land = (r2 - r1) / 2 - 10;

            x -= midx;
            // Narrow tolerances are halved instead of reduced by 1, so a positive land stays
            // positive.
            if (land < 2)
            {
                land *= 0.5;
            }
            else
            {
                land -= 1;
            }
            
        }
    }
}
