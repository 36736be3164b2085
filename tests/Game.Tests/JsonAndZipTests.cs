using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Text;
using ICSharpCode.SharpZipLib.GZip;
using ICSharpCode.SharpZipLib.Zip;
using Xunit;

// The project's own code that the packages let build: JSonUtils over the Boomlagoon parser, ZipHelper and Zipper
// over SharpZipLib.
public class JsonAndZipTests : IDisposable
{
    /// <summary>
    /// xUnit builds one instance per test, so each test gets its own folder, removed in Dispose.
    /// </summary>
    readonly string folder = Path.Combine(Path.GetTempPath(), "game-tests-zip-" + Guid.NewGuid().ToString("N"));

    public JsonAndZipTests() { Directory.CreateDirectory(folder); }

    public void Dispose() { Directory.Delete(folder, true); }

    [Fact]
    public void Json_ServerReplyBecomesHashtablesAndArrayLists()
    {
        Hashtable data = JSonUtils.JSONStringToHashtable(@"{
            ""result_code"": ""0000"", ""point"": 1250, ""rate"": -0.5, ""big"": 1e3, ""open"": true, ""photo"": null,
            ""name"": ""Kim \""Minji\"" \\ \u00e9\t한국"", ""note"": ""line1\nline2 \\r"",
            ""member_option"": { ""vo_game_type"": ""EXPERT"", ""levels"": [1, [2, 3], null, { ""a"": false }] },
            ""list"": [ { ""goods_code"": ""G100"" }, { ""goods_code"": ""G200"" } ] }");

        Assert.Equal("0000", data["result_code"]);
        // Every number is read as a double, integers included.
        Assert.Equal(1250.0, data["point"]);
        Assert.Equal(-0.5, data["rate"]);
        Assert.Equal(1000.0, data["big"]);
        Assert.Equal(true, data["open"]);
        // A JSON null keeps its key with a null value.
        Assert.True(data.ContainsKey("photo"));
        Assert.Null(data["photo"]);
        Assert.Equal("Kim \"Minji\" \\ é\t한국", data["name"]);
        Assert.Equal("line1\nline2 \r", data["note"]);
        Hashtable option = (Hashtable)data["member_option"];
        Assert.Equal("EXPERT", option["vo_game_type"]);
        ArrayList levels = (ArrayList)option["levels"];
        Assert.Equal(1.0, levels[0]);
        Assert.Equal(new ArrayList { 2.0, 3.0 }, levels[1]);
        Assert.Null(levels[2]);
        Assert.Equal(false, ((Hashtable)levels[3])["a"]);
        Assert.Equal(new[] { "G100", "G200" }, ((ArrayList)data["list"]).Cast<Hashtable>().Select(h => h["goods_code"]));
    }

    [Fact]
    public void Json_NotAnObjectGivesNull()
    {
        // Anything that is not a JSON object gives null instead of throwing, including an empty
        // string, an array or an HTML error page.
        Assert.Null(JSonUtils.JSONStringToHashtable(""));
        Assert.Null(JSonUtils.JSONStringToHashtable("[1, 2]"));
        Assert.Null(JSonUtils.JSONStringToHashtable("<html>502 Bad Gateway</html>"));
    }

    [Fact]
    public void Json_RequestIsWrittenWithSortedKeysAndReadsBack()
    {
        var request = new Hashtable
        {
            ["member_email"] = "a\"b\\c\nd", ["$version"] = "1.6.4", ["count"] = 3, ["score"] = 2.5,
            ["token_yn"] = false, ["photo"] = null, ["tags"] = new ArrayList { "x", 1, null, new Hashtable { ["k"] = "v" } },
        };

        string json = JSonUtils.HashtableToJSONString(request);

        // Keys are sorted ordinally, so "$version" comes before "count". Integers are written
        // without a decimal, and quotes, backslashes and newlines are escaped.
        Assert.Equal("{\"$version\":\"1.6.4\",\"count\":3,\"member_email\":\"a\\\"b\\\\c\\nd\",\"photo\":null,\"score\":2.5,"
            + "\"tags\":[\"x\",1,null,{\"k\":\"v\"}],\"token_yn\":false}", json);
        Hashtable back = JSonUtils.JSONStringToHashtable(json);
        Assert.Equal("a\"b\\c\nd", back["member_email"]);
        // The int 3 reads back as the double 3.0.
        Assert.Equal(3.0, back["count"]);
        Assert.Equal("v", ((Hashtable)((ArrayList)back["tags"])[3])["k"]);
    }

    [Fact]
    public void Zip_FolderRoundTripKeepsTreeAndComment()
    {
        string source = Path.Combine(folder, "book");
        Directory.CreateDirectory(Path.Combine(source, "mp3", "words"));
        File.WriteAllText(Path.Combine(source, "book.txt"), "Animals");
        File.WriteAllBytes(Path.Combine(source, "mp3", "words", "cat.mp3"), Enumerable.Range(0, 5000).Select(i => (byte)i).ToArray());
        string zip = Path.Combine(folder, "book.zip"), target = Path.Combine(folder, "out", "G100");

        new ZipHelper().CompressFile(source, zip);
        // The nested target folder does not exist yet, so DecompressFile must create it.
        new ZipHelper().DecompressFile(zip, target);

        // The archive comment holds the source folder path.
        Assert.Equal(source, new ZipFile(zip).ZipFileComment);
        Assert.Equal("Animals", File.ReadAllText(Path.Combine(target, "book.txt")));
        Assert.Equal(File.ReadAllBytes(Path.Combine(source, "mp3", "words", "cat.mp3")), File.ReadAllBytes(Path.Combine(target, "mp3", "words", "cat.mp3")));
    }

    [Fact]
    public void Zip_EntriesLeavingTheTargetAreSkipped()
    {
        string zip = Path.Combine(folder, "bad.zip"), target = Path.Combine(folder, "target");
        using (var output = new ZipOutputStream(File.Create(zip)))
        {
            // Entries that climb out with ".." are dropped. "../target2" shares the "target"
            // prefix, so a plain string-prefix test would let it through.
            foreach (string name in new[] { "../evil.txt", "../target2/evil.txt", "ok.txt" })
            {
                output.PutNextEntry(new ZipEntry(name));
                byte[] text = Encoding.UTF8.GetBytes(name);
                output.Write(text, 0, text.Length);
            }
        }

        new ZipHelper().DecompressFile(zip, target);

        Assert.Equal("ok.txt", File.ReadAllText(Path.Combine(target, "ok.txt")));
        Assert.False(File.Exists(Path.Combine(folder, "evil.txt")));
        Assert.False(Directory.Exists(Path.Combine(folder, "target2")));
    }

    [Fact]
    public void Gzip_WritesNameDotGzBesideTheFile()
    {
        string wav = Path.Combine(folder, "C0001_3.wav");
        byte[] sound = Enumerable.Range(0, 20000).Select(i => (byte)(i % 7)).ToArray();
        File.WriteAllBytes(wav, sound);

        Zipper.Zip(wav);

        using var input = new GZipInputStream(File.OpenRead(Path.Combine(folder, "C0001_3.gz")));
        var back = new MemoryStream();
        input.CopyTo(back);
        Assert.Equal(sound, back.ToArray());
        // The repeating seven-byte pattern compresses to under a tenth of its size.
        Assert.True(new FileInfo(Path.Combine(folder, "C0001_3.gz")).Length < sound.Length / 10);
    }
}
