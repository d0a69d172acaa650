using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using MouseComboDevice360King;
using MouseComboDevice360King.MvvM.Model;
using Newtonsoft.Json;
using Xunit;

public class AccountTests
{
    static string TempFile(string name)
    {
        return Path.Combine(Path.GetTempPath(), "account-tests-" + System.Guid.NewGuid().ToString("N"), name);
    }

    static int FreePort()
    {
        var l = new TcpListener(IPAddress.Loopback, 0);
        l.Start();
        int port = ((IPEndPoint)l.LocalEndpoint).Port;
        l.Stop();
        return port;
    }

    [Fact]
    public void UserRecord_SurvivesEncryptionAndUnlockFile()
    {
        UserConfigHelperBase.FilePath = TempFile("unlock.xml");
        Assert.Null(UserConfigHelperBase.GetUserData());
        string json = JsonConvert.SerializeObject(new UserConfingModel { openid = "13800000000", username = "手机用户", logintype = "3", code = "ABC", isreg = 0 });

        UserConfigHelperBase.SetUserData(EncryptionHelperBase.Encrypt(json));

        Assert.Equal(json, EncryptionHelperBase.Decrypt(UserConfigHelperBase.GetUserData().ToString()));
    }

    [Fact]
    public async Task HttpHelper_PostsUtf8FormAndReadsAnswer()
    {
        int port = FreePort();
        var listener = new HttpListener();
        listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        listener.Start();
        string received = null, contentType = null;
        Task server = Task.Run(() =>
        {
            HttpListenerContext ctx = listener.GetContext();
            contentType = ctx.Request.ContentType;
            using (var reader = new StreamReader(ctx.Request.InputStream, Encoding.UTF8)) received = reader.ReadToEnd();
            byte[] answer = Encoding.UTF8.GetBytes("{\"code\":\"微信用户\",\"isreg\":0,\"result\":200}");
            ctx.Response.OutputStream.Write(answer, 0, answer.Length);
            ctx.Response.Close();
        });
        string body = HttpHelper.ToFormUrlEncodedString(new Dictionary<string, string> { { "username", "手机用户" }, { "openid", "a b&c=d" } });

        string result = HttpHelper.PostFormUrlEncoded("http://127.0.0.1:" + port + "/newproject/users.ashx", body, null);
        await Task.WhenAny(server, Task.Delay(10000));
        listener.Stop();

        var form = System.Web.HttpUtility.ParseQueryString(received);
        Assert.Equal("手机用户", form["username"]);
        Assert.Equal("a b&c=d", form["openid"]);
        Assert.StartsWith("application/x-www-form-urlencoded", contentType);
        var model = JsonConvert.DeserializeObject<LoginStateModel>(result);
        Assert.Equal(200, model.result);
        Assert.Equal("微信用户", model.code);
    }

    [Fact]
    public void HttpHelper_NoServer_GivesEmptyThatDeserializesToNull()
    {
        string result = HttpHelper.Get("http://127.0.0.1:" + FreePort() + "/sns/userinfo");

        Assert.Equal("", result);
        Assert.Null(JsonConvert.DeserializeObject<LoginStateModel>(result));
    }

    [Fact]
    public void FreeTimes_FirstUseIsZero_CountsAreKept()
    {
        string path = TempFile("FreeTimes.dat");
        var store = new FreeTimesHelperBase(path);
        Assert.Equal(0, store.GetFreeTimesData().MouseRecordingFree);

        FreeTimesModels temp = store.GetDefaultData();
        temp.MouseRecordingFree++;
        store.SetFreeTimesData(temp);
        temp = store.GetDefaultData();
        temp.MouseScriptPlaybackFree++;
        store.SetFreeTimesData(temp);

        FreeTimesModels again = new FreeTimesHelperBase(path).GetFreeTimesData();
        Assert.Equal(1, again.MouseRecordingFree);
        Assert.Equal(1, again.MouseScriptPlaybackFree);
    }

    [Fact]
    public void FreeTimes_AfterDataError_StoreIsRefused()
    {
        string path = TempFile("FreeTimes.dat");
        var store = new FreeTimesHelperBase(path);
        store.SetFreeTimesData(new FreeTimesModels { ClickTheMouse = 1 });

        store.SetFreeTimesDataError();

        Assert.Null(store.GetFreeTimesData());
        Assert.Null(store.GetDefaultData());
        Assert.Null(new FreeTimesHelperBase(path).GetFreeTimesData());
    }
}
