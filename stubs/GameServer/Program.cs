// Stands in for the game's online server (services.abnabat.games.gallavan.example): the
// UpdateStatus.txt file and the UserAccount.asmx and Savedata.asmx SOAP 1.1 services, in memory.
// Usage: mono GameServer.exe [PORT [LATEST_VERSION [FORCE]]]
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using System.Xml.Linq;

/// <summary>
/// Serves HTTP requests one at a time in an endless loop. The request path picks one of three
/// answers: a plain-text update status built from the command-line arguments, a SOAP operation
/// handled by Handle, or a 404. Handle reads the first element of the SOAP body and works on two
/// in-memory dictionaries, accounts and saves, which last only while the process runs. Its result
/// is wrapped in a Response envelope, and any exception becomes a 500 SOAP fault. A save is written
/// or read only when Owner finds an account with the same app code, number and password. Account
/// numbers count up from 1 in the order accounts are created.
/// </summary>
class Account
{
    public string AppCode;
    public int Number;
    public string Password;
}

static class Program
{
    static readonly XNamespace Soap = "http://schemas.xmlsoap.org/soap/envelope/";
    static readonly XNamespace Ns = "http://QuaraLin.ir/";

    // Accounts by AppCode + "\n" + UserName; saves by AppCode + "\n" + account number + "\n" + FileName.
    static readonly Dictionary<string, Account> accounts = new Dictionary<string, Account>();
    static readonly Dictionary<string, XElement[]> saves = new Dictionary<string, XElement[]>();

    static void Main(string[] args)
    {
        int port = args.Length > 0 ? int.Parse(args[0]) : 8731;
        string version = args.Length > 1 ? args[1] : "1.0";
        string force = args.Length > 2 ? args[2] : "0";
        HttpListener listener = new HttpListener();
        listener.Prefixes.Add("http://+:" + port + "/");
        listener.Start();
        Console.WriteLine("GameServer listening on port " + port);
        while (true)
        {
            HttpListenerContext context = listener.GetContext();
            int status = 200;
            string type = "text/xml; charset=utf-8";
            string body;
            try
            {
                switch (context.Request.Url.AbsolutePath.ToLowerInvariant())
                {
                    case "/settings/updatestatus.txt":
                        body = version + "\r\n" + force;
                        type = "text/plain";
                        Console.WriteLine("UpdateStatus -> " + version + " " + force);
                        break;
                    case "/useraccount.asmx":
                    case "/savedata.asmx":
                        XElement op = XDocument.Load(context.Request.InputStream).Root.Element(Soap + "Body").Elements().First();
                        body = new XElement(Soap + "Envelope", new XAttribute(XNamespace.Xmlns + "soap", Soap),
                            new XElement(Soap + "Body", new XElement(Ns + (op.Name.LocalName + "Response"),
                                Handle(op)))).ToString(SaveOptions.DisableFormatting);
                        break;
                    default:
                        status = 404;
                        body = "Not found";
                        type = "text/plain";
                        Console.WriteLine("404 " + context.Request.Url.AbsolutePath);
                        break;
                }
            }
            catch (Exception e)
            {
                status = 500;
                body = new XElement(Soap + "Envelope", new XAttribute(XNamespace.Xmlns + "soap", Soap),
                    new XElement(Soap + "Body", new XElement(Soap + "Fault",
                        new XElement("faultcode", "soap:Client"), new XElement("faultstring", e.Message)))).ToString(SaveOptions.DisableFormatting);
                Console.WriteLine("Fault: " + e.Message);
            }
            byte[] bytes = new UTF8Encoding(false).GetBytes(body);
            try
            {
                context.Response.StatusCode = status;
                context.Response.ContentType = type;
                context.Response.ContentLength64 = bytes.Length;
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
            catch (Exception e)
            {
                // The client went away; keep serving the others.
                Console.WriteLine("Write failed: " + e.Message);
            }
        }
    }

    // Does one SOAP operation and gives its <...Result> element, or null for a null result (the
    // element is then left out, as ASP.NET does for a minOccurs="0" result; the client's Load has
    // no IsNullable, so it would read <LoadResult xsi:nil="true" /> as an empty SaveData).
    static XElement Handle(XElement op)
    {
        string appCode = Arg(op, "AppCode");
        string password = Arg(op, "Password");
        Account account;
        switch (op.Name.LocalName)
        {
            case "GetByUserName":
            {
                string user = Arg(op, "UserName");
                int number = accounts.TryGetValue(appCode + "\n" + user, out account) && account.Password == password ? account.Number : 0;
                Console.WriteLine("GetByUserName " + appCode + " " + user + " -> account " + number);
                return Result(op, new XElement(Ns + "AccountNumber", number));
            }
            case "Create":
            {
                string key = appCode + "\n" + Arg(op, "UserName");
                if (!accounts.TryGetValue(key, out account))
                {
                    account = new Account { AppCode = appCode, Number = accounts.Count + 1, Password = password };
                    accounts.Add(key, account);
                }
                Console.WriteLine("Create " + appCode + " -> account " + account.Number);
                return Result(op, null);
            }
            case "Save":
            {
                int number = (int)op.Element(Ns + "UserAccountNumber");
                string file = Arg(op, "FileName");
                int result = 0;
                if (Owner(appCode, number, password))
                {
                    saves[appCode + "\n" + number + "\n" + file] = new[]
                    {
                        new XElement(Ns + "AddDate", DateTime.Now),
                        new XElement(Ns + "AppCode", appCode),
                        new XElement(Ns + "UserAccountNumber", number),
                        new XElement(Ns + "FileName", file),
                        op.Element(Ns + "Description"),
                        new XElement(Ns + "TotalTimePlayed", (long)op.Element(Ns + "TotalTimePlayed")),
                        op.Element(Ns + "SaveContent"),
                        op.Element(Ns + "CoverImage"),
                    };
                    result = 1;
                }
                Console.WriteLine("Save " + appCode + " " + number + " " + file + " -> " + result);
                return Result(op, result);
            }
            case "Load":
            {
                int number = (int)op.Element(Ns + "UserAccountNumber");
                string file = Arg(op, "FileName");
                XElement[] save;
                bool found = saves.TryGetValue(appCode + "\n" + number + "\n" + file, out save) && Owner(appCode, number, password);
                Console.WriteLine("Load " + appCode + " " + number + " " + file + " -> " + (found ? "found" : "nil"));
                return found ? Result(op, save) : null;
            }
            default:
                throw new InvalidOperationException("Unknown operation " + op.Name.LocalName);
        }
    }

    static XElement Result(XElement op, object content)
    {
        return new XElement(Ns + (op.Name.LocalName + "Result"), content);
    }

    static string Arg(XElement op, string name)
    {
        return (string)op.Element(Ns + name);
    }

    static bool Owner(string appCode, int number, string password)
    {
        return accounts.Values.Any(a => a.AppCode == appCode && a.Number == number && a.Password == password);
    }
}
