// Part of the server stand-in: the sign-in service (HTTP, form posts, JSON replies) behind the client's login panel and its channel SDK.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Newtonsoft.Json;

namespace Server
{
    public sealed class SignInService
    {
        public sealed class Account
        {
            public string Uid, UserName, Password, Phone, Session, RealName, IdNumber;
            public readonly List<Alt> Alts = new List<Alt>();
        }

        public sealed class Alt
        {
            public string Uid, UserName;
        }

        private readonly object sync = new object();
        private readonly Dictionary<string, Account> accounts = new Dictionary<string, Account>();
        private readonly Dictionary<string, string> gameTokens = new Dictionary<string, string>();
        private readonly Dictionary<string, Tuple<string, DateTime>> bans = new Dictionary<string, Tuple<string, DateTime>>();
        // The SMS codes sent, by purpose and phone ("register:13800000000").
        public readonly Dictionary<string, string> Codes = new Dictionary<string, string>();
        private readonly Random random = new Random();
        private HttpListener listener;
        private int nextUid = 10001;

        public int Port { get; private set; }
        public string Url => "http://127.0.0.1:" + Port + "/";

        public void Start(int port)
        {
            if (port == 0)
            {
                TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
            }
            Port = port;
            listener = new HttpListener();
            listener.Prefixes.Add(Url);
            listener.Start();
            new Thread(Serve) { IsBackground = true, Name = "sign-in service" }.Start();
            Console.WriteLine("sign-in service on " + Url);
            lock (sync) Create("player1", "abc123", "13800000001").RealName = "测试";
            Console.WriteLine("sign-in: account player1, password abc123, phone 13800000001");
        }

        public void Stop()
        {
            listener?.Close();
            listener = null;
        }

        // For the login server: null when the uid holds this game token; "invalid", or "banned:<reason>:<seconds left>".
        public string State(string uid, string token)
        {
            lock (sync)
            {
                if (uid == null || !gameTokens.TryGetValue(uid, out string t) || t != token) return "invalid";
                if (bans.TryGetValue(uid, out var ban) && ban.Item2 > DateTime.UtcNow)
                    return "banned:" + ban.Item1 + ":" + (int)(ban.Item2 - DateTime.UtcNow).TotalSeconds;
                return null;
            }
        }

        public void Ban(string uid, string reason, TimeSpan duration)
        {
            lock (sync) bans[uid] = Tuple.Create(reason, DateTime.UtcNow + duration);
        }

        private void Serve()
        {
            while (listener != null && listener.IsListening)
            {
                HttpListenerContext context;
                try { context = listener.GetContext(); }
                catch (Exception) { return; }
                string body;
                using (StreamReader reader = new StreamReader(context.Request.InputStream, Encoding.UTF8)) body = reader.ReadToEnd();
                Dictionary<string, string> form = new Dictionary<string, string>();
                foreach (string pair in body.Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    int i = pair.IndexOf('=');
                    if (i > 0) form[Uri.UnescapeDataString(pair.Substring(0, i).Replace('+', ' '))] = Uri.UnescapeDataString(pair.Substring(i + 1).Replace('+', ' '));
                }
                object reply;
                lock (sync) reply = Answer(context.Request.Url.AbsolutePath.Trim('/'), form);
                byte[] bytes = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(reply));
                context.Response.ContentType = "application/json; charset=utf-8";
                context.Response.ContentLength64 = bytes.Length;
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
        }

        private static object Fail(string msg) => new { code = 1, msg };

        private object Answer(string path, Dictionary<string, string> form)
        {
            string F(string key) => form.TryGetValue(key, out string v) ? v : string.Empty;
            Account account;
            switch (path)
            {
                case "login":
                    account = Find(F("user"));
                    if (account == null) return Fail("账号不存在！");
                    if (account.Password != F("pwd")) return Fail("密码错误！");
                    return SignedIn(account);
                case "temporary":
                    string name;
                    do name = "guest" + random.Next(100000, 1000000); while (accounts.ContainsKey(name));
                    account = Create(name, random.Next(10000000, 100000000).ToString(), null);
                    return new { code = 0, user_name = account.UserName, password = account.Password };
                case "sendcode":
                    string phone = F("phone");
                    if (F("purpose") == "register" && Find(phone) != null) return Fail("该手机号已注册！");
                    if (F("purpose") == "reset" && Find(F("account"))?.Phone != phone) return Fail("手机号与账号不匹配！");
                    string code = random.Next(100000, 1000000).ToString();
                    Codes[F("purpose") + ":" + phone] = code;
                    Console.WriteLine("sign-in: SMS to " + phone + ": code " + code);
                    // The reset form compares the code itself, so that reply carries it.
                    return F("purpose") == "reset" ? (object)new { code = 0, sms = code } : new { code = 0 };
                case "register":
                    if (Find(F("phone")) != null) return Fail("该手机号已注册！");
                    if (!UseCode("register:" + F("phone"), F("code"))) return Fail("验证码错误！");
                    Create(F("phone"), F("pwd"), F("phone"));
                    return new { code = 0 };
                case "confirm":
                    account = Find(F("account"));
                    if (account == null) return Fail("账号不存在！");
                    if (account.Phone == null) return Fail("该账号未绑定手机号！");
                    return new { code = 0 };
                case "resetpwd":
                    account = Find(F("account"));
                    if (account == null || account.Phone != F("phone") || !UseCode("reset:" + F("phone"), F("code"))) return Fail("验证码错误！");
                    account.Password = F("pwd");
                    return new { code = 0 };
                case "realname":
                    account = BySession(F("uid"), F("session"));
                    if (account == null) return Fail("请先登录！");
                    if (!Regex.IsMatch(F("id"), @"^\d{17}[\dXx]$")) return Fail("身份证号格式错误！");
                    account.RealName = F("name");
                    account.IdNumber = F("id");
                    return SignedIn(account);
                case "addtrumpet":
                    account = BySession(F("uid"), F("session"));
                    if (account == null) return Fail("请先登录！");
                    if (F("name").Trim().Length == 0) return Fail("小号名称不能为空！");
                    account.Alts.Add(new Alt { Uid = account.Uid + "-" + (account.Alts.Count + 1), UserName = F("name").Trim() });
                    return SignedIn(account);
                case "trumpetlogin":
                    account = BySession(F("uid"), F("session"));
                    Alt alt = account?.Alts.FirstOrDefault(x => x.Uid == F("alt"));
                    if (alt == null) return Fail("小号不存在！");
                    if (account.RealName == null) return Fail("请先完成实名认证！");
                    return new { code = 0, uid = alt.Uid, name = alt.UserName, token = GameToken(alt.Uid) };
                case "channel":
                    // A channel user: its device id names its account here; it signs in with the account's first alt.
                    string user = "channel-" + F("device");
                    account = Find(user) ?? Create(user, Guid.NewGuid().ToString("N"), null);
                    return new { code = 0, uid = account.Alts[0].Uid, userName = account.Alts[0].UserName, token = GameToken(account.Alts[0].Uid) };
                default:
                    return Fail("unknown request " + path);
            }
        }

        private Account Find(string user) => accounts.Values.FirstOrDefault(a => a.UserName == user || (a.Phone != null && a.Phone == user));

        private Account BySession(string uid, string session) =>
            accounts.Values.FirstOrDefault(a => a.Uid == uid && a.Session != null && a.Session == session);

        private Account Create(string user, string password, string phone)
        {
            Account a = new Account { Uid = (nextUid++).ToString(), UserName = user, Password = password, Phone = phone };
            a.Alts.Add(new Alt { Uid = a.Uid + "-1", UserName = "小号1" });
            accounts[user] = a;
            return a;
        }

        private bool UseCode(string key, string code) => code.Length > 0 && Codes.TryGetValue(key, out string c) && c == code && Codes.Remove(key);

        private string GameToken(string uid) => gameTokens[uid] = Guid.NewGuid().ToString("N");

        private object SignedIn(Account account)
        {
            account.Session = Guid.NewGuid().ToString("N");
            return new
            {
                code = 0,
                uid = account.Uid,
                session = account.Session,
                user = account.UserName,
                realName = account.RealName != null,
                trumpets = account.Alts.Select(x => new { x.Uid, x.UserName })
            };
        }
    }
}
