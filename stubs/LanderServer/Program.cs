// A stand-in for the lander game server, which can't be had here: it serves `start` and `stav`
// with the physics that the autopilot's own model assumes (gravity 7, up engine 10, side engines 6).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net;
using System.Text;

namespace Autopilot
{
    class Game
    {
        public double x, y, vx, vy, fuel;
    }

    class Program
    {
        static void Main(string[] args)
        {
            double[] n = new double[7];
            for (int i = 0; i < 7; i++)
            {
                n[i] = double.Parse(args[i + 1], CultureInfo.InvariantCulture);
            }
            double padLeft = n[5], padRight = n[6];
            var games = new Dictionary<int, Game>();
            int nextId = 1;

            var listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + args[0] + "/");
            listener.Start();
            Console.WriteLine("Listening on http://127.0.0.1:" + args[0] + "/");

            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                string reply;
                string idText = context.Request.QueryString["id"];
                if (context.Request.Url.AbsolutePath == "/start")
                {
                    int id = nextId++;
                    games[id] = new Game { x = n[0], y = n[1], vx = n[2], vy = n[3], fuel = n[4] };
                    reply = State(id, games[id], padLeft, padRight);
                }
                else if (!int.TryParse(idText, out int id) || !games.TryGetValue(id, out Game g))
                {
                    reply = "Unknown game " + idText + "\n";
                }
                else
                {
                    bool burns = g.fuel > 0;
                    bool up = burns && context.Request.QueryString["nahoru"] == "1";
                    bool left = burns && context.Request.QueryString["doleva"] == "1";
                    bool right = burns && context.Request.QueryString["doprava"] == "1";
                    double ax = (right ? 6 : 0) - (left ? 6 : 0);
                    double ay = (up ? 10 : 0) - 7;
                    g.fuel -= 0.1 * ((up ? 1 : 0) + (left ? 1 : 0) + (right ? 1 : 0));
                    g.vx += ax * 0.1;
                    g.vy += ay * 0.1;
                    g.x += g.vx * 0.1;
                    g.y += g.vy * 0.1;

                    if (g.y > 10)
                    {
                        reply = State(id, g, padLeft, padRight);
                    }
                    else
                    {
                        // The lander is a 20 x 20 body centred at (x, y): at y <= 10 it touches the ground.
                        games.Remove(id);
                        bool landed = g.x - 10 >= padLeft && g.x + 10 <= padRight && g.vy >= -5 && Math.Abs(g.vx) <= 5;
                        reply = string.Format(CultureInfo.InvariantCulture, "{0}: x = {1:0.0}, vx = {2:0.0}, vy = {3:0.0}\n",
                            landed ? "Landed" : "Crashed", g.x, g.vx, g.vy);
                    }
                }

                byte[] body = Encoding.UTF8.GetBytes(reply);
                context.Response.ContentType = "text/plain";
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            }
        }

        static string State(int id, Game g, double padLeft, double padRight)
        {
            return string.Format(CultureInfo.InvariantCulture, "{0}\n{1} {2}\n{3} {4}\n{5}\n{6} {7}\n",
                id, g.x, g.y, g.vx, g.vy, g.fuel, padLeft, padRight);
        }
    }
}
