/*
 * Checks three library pieces against fixed expectations: XPlugin JSON tokens and their writer,
 * the string encryption and hashing helpers, and NetComm's HTTP requests. The NetComm test runs a
 * local HttpListener on a background thread and starts the component through Engine.Step. It then
 * pumps frames until the callbacks fill a dictionary keyed by request name, and finally advances
 * game time so the unanswered request times out.
 */
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using UnityEngine;
using XPlugin.Data.Json;
using Xunit;

public class LibraryTests
{
    /// <summary>
    /// Serializes a token through a fresh JsonWriter and returns the text, so tests compare written
    /// JSON rather than ToString output.
    /// </summary>
    static string Written(JToken token)
    {
        JsonWriter writer = new JsonWriter();
        token.Write(writer);
        return writer.ToString();
    }

    [Fact]
    public void XPluginNullKindsAndValues()
    {
        JToken jnull = new JNull(), jnone = new JNone();
        // JNull and JNone both write and print as null, yet the next assertions show each equals
        // only its own kind.
        Assert.Equal("null null null null", Written(jnull) + " " + Written(jnone) + " " + jnull + " " + jnone);
        Assert.Equal(new JNull(), jnull);
        Assert.Equal(new JNone(), jnone);
        Assert.False(jnull.Equals(jnone) || jnone.Equals(jnull));
        // OptValue on a null token returns the given fallback.
        Assert.Equal(7, jnull.OptValue(7));

        // Implicit conversion picks the token type from the C# type: int gives JInt, long JLong,
        // float JFloat, double JDouble, bool JBool.
        JValue v = 5;
        Assert.IsType<JInt>(v);
        Assert.Equal(5, v.Value);
        Assert.Equal(5, v.OptValue(9));
        Assert.Equal("5", v.ToString());
        Assert.IsType<JLong>((JValue)5L);
        Assert.IsType<JFloat>((JValue)5f);
        Assert.IsType<JDouble>((JValue)5.0);
        Assert.IsType<JBool>((JValue)true);
        // A string value is written quoted, with its inner quote escaped.
        Assert.Equal("\"a\\\"b\"", Written((JValue)"a\"b"));
        Assert.Equal("2.5", Written((JValue)2.5f));
    }

    [Fact]
    public void EncryptionRoundTripsAndFallbacks()
    {
        // Expected values from openssl enc (des-cbc / aes-128-cbc, zero and given IVs) and md5sum.
        string des = StringEncryption.EncryptDES("hello world", "key12345XYZ");
        Assert.Equal("3IW+6PH7FLGdpXXjAryEbQ==", des);
        // Only the first eight key characters count: key12345 decrypts what key12345XYZ encrypted.
        Assert.Equal("hello world", StringEncryption.DecryptDES(des, "key12345"));
        // With a key too short for DES, both directions return the input unchanged, and so does
        // decrypting a string that is not Base64.
        Assert.Equal("hello world", StringEncryption.EncryptDES("hello world", "key"));
        Assert.Equal(des, StringEncryption.DecryptDES(des, "key"));
        Assert.Equal("not base64!", StringEncryption.DecryptDES("not base64!", "key12345"));

        Assert.Equal("f47bf2fb76cf064228af8ae8b5568eae", StringEncryption.GetMD5_32("密码abc", "utf-8"));
        // The 16-character form is characters 9 to 24 of the 32-character digest, upper-cased:
        // 76cf064228af8ae8 becomes 76CF064228AF8AE8.
        Assert.Equal("76CF064228AF8AE8", StringEncryption.GetMd5_16("密码abc"));

        // EnUtil takes no key and its output is fixed, so the same input always gives this Base64
        // string and decrypts back.
        string aes = EnUtil.Encrypt("hello world");
        Assert.Equal("LrQz+31pmEmhmuS53C1QUg==", aes);
        Assert.Equal("hello world", EnUtil.Decrypt(aes));
    }

    [Fact]
    public void NetCommAnswersErrorsEmptyAndTimeout()
    {
        Engine.Reset();
        // Binding to port 0 lets the OS choose a free port; the listener is stopped at once so
        // HttpListener can claim that port.
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        string root = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
        probe.Stop();
        HttpListener listener = new HttpListener();
        listener.Prefixes.Add(root);
        listener.Start();
        // The server thread answers /err with 500, /empty with an empty body, /echo with the
        // posted body and any other path with answer; /slow is never answered, so that request
        // stays open. Closing the listener makes GetContext throw HttpListenerException, which
        // ends the loop.
        new Thread(() =>
        {
            try
            {
                while (true)
                {
                    HttpListenerContext c = listener.GetContext();
                    string path = c.Request.Url.AbsolutePath;
                    if (path == "/slow")
                        continue;
                    c.Response.StatusCode = path == "/err" ? 500 : 200;
                    byte[] body = Encoding.UTF8.GetBytes(path == "/empty" ? "" : path == "/echo" ? new StreamReader(c.Request.InputStream).ReadToEnd() : "answer");
                    c.Response.OutputStream.Write(body, 0, body.Length);
                    c.Response.Close();
                }
            }
            catch (HttpListenerException)
            {
            }
        }) { IsBackground = true }.Start();
        try
        {
            new GameObject("Game").AddComponent<NetComm>();
            Engine.Step();
            Dictionary<string, CommItem> got = new Dictionary<string, CommItem>();
            WWWForm form = new WWWForm();
            form.AddField("a", 1);
            // The foreach variable is fresh on each pass, so each callback stores its result under
            // its own path name.
            foreach (string p in new[] { "ok", "err", "empty", "slow" })
                NetComm.ins.SendRequest(root + p, item => got[p] = item);
            NetComm.ins.SendRequest(root + "echo", form, item => got["echo"] = item);
            // A null URL never calls back, so the key null stays absent.
            NetComm.ins.SendRequest(null, item => got["null"] = item);
            NetComm.ins.SendRequest(null, form, item => got["null"] = item);
            // Pumps at most 300 frames, with 5 ms real sleeps, until the four answered requests
            // (ok, err, empty, echo) are in; slow is still pending then.
            for (int i = 0; i < 300 && got.Count < 4; i++)
            {
                Engine.Step();
                Thread.Sleep(5);
            }
            Assert.Equal(4, got.Count);
            Assert.True(got["ok"].success);
            Assert.Equal("answer", got["ok"].content);
            // The form field a=1 is sent as the request body and echoed back.
            Assert.Equal("a=1", got["echo"].content);
            Assert.StartsWith("500", got["err"].errMsg);
            Assert.Equal("网络返回数据为空……", got["empty"].errMsg);
            // Advancing game time by 8.5 seconds lets the pending slow request reach NetComm's
            // timeout and report its timeout message.
            Engine.Step(8.5f);
            Assert.Equal("网络请求超时", got["slow"].errMsg);
            Assert.False(got.ContainsKey("null"));
            Assert.Empty(Engine.Exceptions);
        }
        finally
        {
            // Closing the listener also ends the server thread.
            listener.Close();
        }
    }
}
