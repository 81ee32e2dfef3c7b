// Stand-in for the game's server, which cannot be had: a plain HttpListener on 127.0.0.1 that
// answers the addresses the game posts to, keeping users in memory only.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Web;
using System.Xml.Linq;

namespace GameServer
{
    public class User
    {
        public int Seq;
        public string Id, Password, Address = string.Empty;
        public int Gold, Jewel, Level = 1, Exp, BestScore, WeekScore, Face, Guild, Tickets, ActionTime;
        public DateTime LogDate;
    }

    public class Guild
    {
        public int Seq, BasePopulation, BaseScore;
    }

    public static class Program
    {
        static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
        static readonly List<User> Users = new List<User>();
        static readonly List<Guild> Guilds = new List<Guild>
        {
            new Guild { Seq = 1, BasePopulation = 40, BaseScore = 9000 },
            new Guild { Seq = 2, BasePopulation = 10, BaseScore = 3000 },
            new Guild { Seq = 3, BasePopulation = 12, BaseScore = 5000 },
        };
        static int newUserGold, newUserJewel, newUserTickets;
        static decimal bitcoinPrice;
        static string baseUrl;
        static int pageCount;

        public static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0], Inv) : 5080;
            newUserGold = int.Parse(Setting("NEW_USER_GOLD", "5000"), Inv);
            newUserJewel = int.Parse(Setting("NEW_USER_JEWEL", "3"), Inv);
            newUserTickets = int.Parse(Setting("NEW_USER_TICKETS", "5"), Inv);
            bitcoinPrice = decimal.Parse(Setting("BITCOIN_PRICE", "431.2567"), NumberStyles.Number, Inv);
            baseUrl = "http://127.0.0.1:" + port + "/";

            HttpListener listener = new HttpListener();
            listener.Prefixes.Add(baseUrl);
            listener.Start();
            Console.WriteLine("listening on " + baseUrl);
            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                try
                {
                    Handle(context);
                }
                catch (Exception e)
                {
                    try { Send(context.Response, 500, "text/plain", Encoding.UTF8.GetBytes(e.Message)); }
                    catch (Exception) { }
                }
            }
        }

        static string Setting(string name, string fallback)
        {
            string value = Environment.GetEnvironmentVariable(name);
            return string.IsNullOrEmpty(value) ? fallback : value;
        }

        static void Handle(HttpListenerContext context)
        {
            HttpListenerRequest request = context.Request;
            string path = request.Url.AbsolutePath;
            Console.WriteLine(request.HttpMethod + " " + path);
            string name = path.Substring(path.LastIndexOf('/') + 1);

            if (request.HttpMethod == "GET" && name == "Special:Random")
            {
                pageCount++;
                Send(context.Response, 200, "text/plain", Encoding.UTF8.GetBytes(baseUrl + "page/" + pageCount + ".png"));
                return;
            }
            if (request.HttpMethod == "GET" && path.StartsWith("/page/") && name.EndsWith(".png")
                && int.TryParse(name.Substring(0, name.Length - 4), NumberStyles.None, Inv, out _))
            {
                Send(context.Response, 200, "image/png", Png.TwoByTwo());
                return;
            }

            NameValueCollection form = ReadForm(request);
            XElement data;
            switch (name)
            {
                case "game_pang_login_insert2.asp":
                case "game_pang_facebooklogin_insert.asp":
                case "game_pang_facebooklogin_insert2.asp": data = Login(form); break;
                case "game_pang_leaderboard.asp": data = Leaderboard(form); break;
                case "game_pang_joinguild2.asp": data = JoinGuild(form); break;
                case "game_pang_addface2.asp": data = AddFace(form); break;
                case "game_pang_user_bitcoin2.asp": data = Bitcoin(form); break;
                case "game_pang_userupdatesimple_logger2.asp": data = Update(form, false); break;
                case "game_pang_userupdate_logger2.asp": data = Update(form, true); break;
                case "game_pang_idcheck.asp": data = IdCheck(form); break;
                case "game_pang_user_insert.asp": data = Insert(form); break;
                case "coinvalue.php":
                    data = new XElement("DATA", new XElement("PRICE", new XAttribute("DOLLOR", bitcoinPrice.ToString(Inv))));
                    break;
                default:
                    Send(context.Response, 404, "text/plain", Encoding.UTF8.GetBytes("not found"));
                    return;
            }
            if (!data.HasElements)
                data.Value = string.Empty; // written as <DATA></DATA>
            XElement document = new XElement("document", new XElement("MESSAGE", "NONE_ERROR"), data);
            Send(context.Response, 200, "text/xml; charset=utf-8",
                Encoding.UTF8.GetBytes(document.ToString(SaveOptions.DisableFormatting)));
        }

        static NameValueCollection ReadForm(HttpListenerRequest request)
        {
            if (!request.HasEntityBody)
                return HttpUtility.ParseQueryString(request.Url.Query);
            using (StreamReader reader = new StreamReader(request.InputStream, Encoding.UTF8))
                return HttpUtility.ParseQueryString(reader.ReadToEnd());
        }

        static void Send(HttpListenerResponse response, int status, string contentType, byte[] body)
        {
            response.StatusCode = status;
            response.ContentType = contentType;
            response.ContentLength64 = body.Length;
            response.OutputStream.Write(body, 0, body.Length);
            response.Close();
        }

        static string Date(DateTime date) { return date.ToString("yyyy-MM-dd HH:mm:ss", Inv); }
        static int Int(NameValueCollection form, string key) { return int.Parse(form[key], NumberStyles.Integer, Inv); }
        static XElement Ok() { return new XElement("DATA", new XElement("RESULT", "OK")); }

        static User FindBySeq(NameValueCollection form)
        {
            int seq;
            if (!int.TryParse(form["userseq"], NumberStyles.Integer, Inv, out seq))
                return null;
            return Users.FirstOrDefault(u => u.Seq == seq);
        }

        static User FindById(string id) { return Users.FirstOrDefault(u => u.Id == (id ?? string.Empty)); }

        static List<User> ByWeekScore(IEnumerable<User> users)
        {
            return users.OrderByDescending(u => u.WeekScore).ThenBy(u => u.Seq).ToList();
        }

        static int FaceOf(User u) { return u.Face > 0 ? u.Face : 1; }

        static XElement Login(NameValueCollection form)
        {
            XElement data = new XElement("DATA");
            User u = FindById(form["userid"]);
            if (u == null || u.Password != form["userpw"])
                return data;
            data.Add(new XElement("USERINFO",
                new XAttribute("SEQ", u.Seq), new XAttribute("NAME", u.Id),
                new XAttribute("GOLD", u.Gold), new XAttribute("JEWEL", u.Jewel),
                new XAttribute("LEVEL", u.Level), new XAttribute("EXP", u.Exp),
                new XAttribute("BESTSCORE", u.BestScore), new XAttribute("WEEKSCORE", u.WeekScore),
                new XAttribute("DATE", Date(DateTime.Now)), new XAttribute("LOGDATE", Date(u.LogDate)),
                new XAttribute("FACE", FaceOf(u)), new XAttribute("HAVEFACE", u.Face > 0 ? 1 : 0),
                new XAttribute("GUILD", u.Guild), new XAttribute("BITCOIN", u.Address),
                new XAttribute("RANK", ByWeekScore(Users).IndexOf(u) + 1),
                new XAttribute("ACTIONPOINT", u.Tickets)));
            return data;
        }

        static XElement Leaderboard(NameValueCollection form)
        {
            XElement data = new XElement("DATA");
            User u = FindBySeq(form);
            if (u == null)
                return data;
            List<User> ranked = ByWeekScore(Users);
            List<User> guildMembers = ByWeekScore(Users.Where(m => u.Guild > 0 && m.Guild == u.Guild));
            data.Add(new XElement("USERINFO",
                new XAttribute("ACTIONPOINT", u.Tickets),
                new XAttribute("DATE", Date(DateTime.Now)), new XAttribute("LOGDATE", Date(u.LogDate)),
                new XAttribute("RANK", ranked.IndexOf(u) + 1),
                new XAttribute("GUILDRANK", guildMembers.IndexOf(u) + 1),
                new XAttribute("WEEKSCORE", u.WeekScore),
                new XAttribute("ACTIONTIME", u.ActionTime)));
            foreach (User p in ranked)
                data.Add(new XElement("PLAYERS",
                    new XAttribute("LEVEL", p.Level), new XAttribute("NAME", p.Id),
                    new XAttribute("SCORE", p.WeekScore), new XAttribute("FACE", FaceOf(p))));
            foreach (Guild g in Guilds)
            {
                List<User> members = Users.Where(m => m.Guild == g.Seq).ToList();
                data.Add(new XElement("GUILD", new XAttribute("SEQ", g.Seq),
                    new XAttribute("SCORE", g.BaseScore + members.Sum(m => m.WeekScore)),
                    new XAttribute("PERSON", g.BasePopulation + members.Count)));
            }
            AddGuildPlayers(data, guildMembers);
            return data;
        }

        static void AddGuildPlayers(XElement data, List<User> members)
        {
            foreach (User m in members)
                data.Add(new XElement("GUILDPLAYERS",
                    new XAttribute("SEQ", m.Seq), new XAttribute("LEVEL", m.Level),
                    new XAttribute("NAME", m.Id), new XAttribute("SCORE", m.WeekScore),
                    new XAttribute("FACE", FaceOf(m))));
        }

        static XElement JoinGuild(NameValueCollection form)
        {
            XElement data = new XElement("DATA");
            User u = FindBySeq(form);
            int guild = Int(form, "guildidx");
            if (u == null || !Guilds.Any(g => g.Seq == guild))
                return data;
            u.Guild = guild;
            AddGuildPlayers(data, ByWeekScore(Users.Where(m => m.Guild == guild)));
            return data;
        }

        static XElement AddFace(NameValueCollection form)
        {
            User u = FindBySeq(form);
            if (u == null)
                return new XElement("DATA");
            u.Face = Int(form, "faceid");
            return Ok();
        }

        static XElement Bitcoin(NameValueCollection form)
        {
            User u = FindBySeq(form);
            if (u == null)
                return new XElement("DATA");
            u.Address = form["address"] ?? string.Empty;
            return Ok();
        }

        static XElement Update(NameValueCollection form, bool full)
        {
            User u = FindBySeq(form);
            if (u == null)
                return new XElement("DATA");
            // Everything is parsed before anything is kept, so a bad field changes nothing.
            int gold = Int(form, "gold"), jewel = Int(form, "jewel"), tickets = Int(form, "action");
            int actionTime = (int)double.Parse(form["actiontime"].Replace(',', '.'), NumberStyles.Float, Inv);
            if (full)
            {
                int level = Int(form, "level"), exp = Int(form, "exp"), best = Int(form, "bscore"), week = Int(form, "wscore");
                u.Level = level; u.Exp = exp; u.BestScore = best; u.WeekScore = week;
            }
            u.Gold = gold; u.Jewel = jewel; u.Tickets = tickets; u.ActionTime = actionTime;
            u.LogDate = DateTime.Now;
            return Ok();
        }

        static XElement IdCheck(NameValueCollection form)
        {
            bool taken = FindById(form["userid"]) != null;
            return new XElement("DATA", new XElement("USERID", new XAttribute("HAVE", taken ? 1 : 0)));
        }

        static XElement Insert(NameValueCollection form)
        {
            string id = form["userid"];
            if (string.IsNullOrEmpty(id) || FindById(id) != null)
                return new XElement("DATA");
            Users.Add(new User
            {
                Seq = Users.Count + 1, Id = id, Password = form["userpw"] ?? string.Empty,
                Address = form["address"] ?? string.Empty,
                Gold = newUserGold, Jewel = newUserJewel, Tickets = newUserTickets,
                LogDate = DateTime.Now,
            });
            return Ok();
        }
    }
}
