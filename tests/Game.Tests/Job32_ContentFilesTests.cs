/*
 * Tests of the content-file helpers through the calls their users make. WithFiles starts a fixture
 * whose test server also serves a temporary folder, and Contents points the game's content root at
 * a fresh folder under the fixture's data path. The tests cover the list download, product
 * archives with a retry prompt, uploads checked against a local HTTP listener, MP3 decoding and
 * playback, the movie player and its buttons, and the tester scripts. Static events and states are
 * restored at the end of each test.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using UnityEngine;
using UnityEngine.Video;
using Xunit;

// Job 32: the content-file helpers as their callers use them: Initialization's list and downloads (FileHelper),
// product archives (ContentsHelper), uploads (FileHelper, FormUpload), MP3 to WAV and to a clip (MP3Player),
// movies (MoviePlayer), and the testers in src.
public class Job32_ContentFilesTests
{
    // A fixture whose server serves other paths from `files` (read on each request, so it can be filled later).
    static GameFixture WithFiles(string files)
    {
        // The folder must exist before the fixture reads the variable; the finally resets it, so
        // fixtures made later do not serve it.
        Directory.CreateDirectory(files);
        Environment.SetEnvironmentVariable("GAME_SERVER_FILES", files);
        try { return new GameFixture(); }
        finally { Environment.SetEnvironmentVariable("GAME_SERVER_FILES", null); }
    }

    static string Contents(GameFixture game)
    {
        // The root ends with a separator because callers join it to file names by plain
        // concatenation, as in root + "3.mp3".
        Consts.contentsRootPath = Path.Combine(game.DataPath, "contents") + Path.DirectorySeparatorChar;
        Directory.CreateDirectory(Consts.contentsRootPath);
        return Consts.contentsRootPath;
    }

    /// <summary>
    /// The managers that popups and loading windows need, and a SelectMsgLabel, so the retry
    /// offer's message can be read.
    /// </summary>
    static void Managers(GameFixture game)
    {
        game.Root<SoundManager>();
        game.Root<ValueManager>();
        game.Root<PopupManager>();
        game.Root<LoadingManager>();
        game.Root<Perform>();
        GameFixture.NamedLabel("SelectMsgLabel");
    }

    [Fact]
    public void Job32_ContentFiles_InitializationListsItemsAndDownloadsEachFileOnce()
    {
        // A unique temporary folder per test, removed in the finally even when an assertion fails.
        string files = Path.Combine(Path.GetTempPath(), "game-tests-files-" + Guid.NewGuid().ToString("N"));
        using var game = WithFiles(files);
        try
        {
            string root = Contents(game);
            Directory.CreateDirectory(Path.Combine(files, "content/audio"));
            for (int i = 1; i <= 7; i++)
                File.WriteAllText(Path.Combine(files, "content/audio", i + ".mp3"), "sound " + i);
            // A file already present under the content root; the asserts below expect it unchanged
            // and never requested, so existing files are not downloaded again.
            File.WriteAllText(root + "3.mp3", "kept");
            game.Root<LoadingManager>();
            GameObject grid = new GameObject("Grid");
            grid.AddComponent<UIGrid>();
            UIGridInitialization rows = grid.AddComponent<UIGridInitialization>();
            rows.itemPrefabs.AddComponent<SettingText>().key_name = "title";
            rows.itemPrefabs.AddComponent<UILabel>();
            // The row template is detached from the grid, so the grid's child count equals the
            // rows made from the list: 2 here.
            rows.itemPrefabs.transform.SetParent(null, false);
            Initialization init = new GameObject("Initialization").AddComponent<Initialization>();
            init.grid = grid;

            // Both conditions are awaited together, since the rows and the seven downloads finish
            // independently.
            Assert.True(game.RunUntil(() => Enumerable.Range(1, 7).All(i => File.Exists(root + i + ".mp3")) && grid.transform.childCount == 2),
                "rows " + grid.transform.childCount);
            Assert.Equal(new[] { "Hello song", "Counting song" }, grid.GetComponentsInChildren<UILabel>().Select(l => l.text));
            Assert.Contains("/tp/interface/tp1012", game.Server.Requests);
            Assert.Equal("sound 7", File.ReadAllText(root + "7.mp3"));
            Assert.Equal("kept", File.ReadAllText(root + "3.mp3"));
            Assert.DoesNotContain("/content/audio/3.mp3", game.Server.Requests);
        }
        finally { Directory.Delete(files, true); }
    }

    [Fact]
    public void Job32_ContentFiles_Products_UnzippedVersionSavedFailedOneOffersRetry()
    {
        string files = Path.Combine(Path.GetTempPath(), "game-tests-files-" + Guid.NewGuid().ToString("N"));
        using var game = WithFiles(files);
        var finished = new List<string>();
        var errors = new List<string>();
        // The handlers are kept in variables so that the finally can unsubscribe them from the
        // static events.
        EventHandler<ContentsHelperEventArgs> onFinished = (s, e) => finished.Add(e._product_id);
        EventHandler<ContentsHelperEventArgs> onError = (s, e) => errors.Add(e._product_id);
        ContentsHelper.OnDownloadFinished += onFinished;
        ContentsHelper.OnError += onError;
        try
        {
            string root = Contents(game);
            Managers(game);
            foreach (string id in new[] { "P100", "P200" })
            {
                string source = Path.Combine(game.DataPath, "src-" + id);
                Directory.CreateDirectory(Path.Combine(source, "mp3"));
                File.WriteAllText(Path.Combine(source, "book.txt"), "book " + id);
                File.WriteAllText(Path.Combine(source, "mp3", "cat.mp3"), "cat " + id);
                // Only P100 and P200 get an archive on the server; P300 and P400 point at files
                // that are not there, so their downloads fail.
                new ZipHelper().CompressFile(source, Path.Combine(files, id + ".zip"));
            }
            // Each version is the id's second character: P100 gives "1", which is why
            // ExistsProduct("P100", "1") holds and ("P100", "2") does not.
            var products = new[] { "P300", "P100", "P400", "P200" }.Select(id => new Hashtable
            {
                ["product_id"] = id, ["product_version"] = id.Substring(1, 1), ["product_url"] = game.Server.Url + "/" + id + ".zip",
            }).ToList();

            // As the library's book list does: the progress window (its prefab's parts), then the download.
            GameObject window = (GameObject)Resources.Load("Prefabs/TP300_ProgressbarController");
            // The progress window prefab gets the controller, the gray layer's collider and
            // texture, and the book name label it writes to.
            window.AddComponent<LoadingProgressbarController>().grayLayer.AddComponent<BoxCollider>().gameObject.AddComponent<UITexture>();
            new GameObject("txt_book_name").AddComponent<UILabel>().transform.SetParent(window.transform, false);
            LoadingManager.ProgressbarWindow(LoadingManager.Hash("Controller_Name", "Prefabs/TP300_ProgressbarController", "Set_Label", "Animals"));
            // Products are tried in the list's order; the successful ones finish as P100 and then
            // P200 while the failed ones wait for the retry answer.
            ContentsHelper.DownloadProducts(products);

            Assert.True(game.RunUntil(() => GameFixture.Label("SelectMsgLabel") == "LIB_MSG_001", 600), "no retry offer");
            Assert.Equal(new[] { "P100", "P200" }, finished);
            Assert.Equal("cat P200", File.ReadAllText(root + "P200/mp3/cat.mp3"));
            Assert.True(ContentsHelper.ExistsProduct("P100", "1"));
            Assert.False(ContentsHelper.ExistsProduct("P100", "2"));
            Assert.False(ContentsHelper.ExistsProduct("P300", "3"));
            Assert.False(ContentsHelper.ExistsProduct("P400", "4"));
            // The archive is removed from the content root after it is unpacked.
            Assert.False(File.Exists(root + "P100.zip"));

            // The window still shows the last step's text from unpacking.
            Assert.Equal("Decompressing...", GameFixture.Label("TP300_ProgressbarController(Clone)/txt_book_name"));
            // Declining the retry raises OnError for each failed product, in list order, and
            // removes both the helper object and the window.
            PopupManager.ForwardCancelEvent();
            game.Frames(10);
            Assert.Equal(new[] { "P300", "P400" }, errors);
            Assert.Null(GameObject.Find("ContentsHelper"));
            Assert.Null(GameObject.Find("TP300_ProgressbarController(Clone)"));
        }
        finally
        {
            ContentsHelper.OnDownloadFinished -= onFinished;
            ContentsHelper.OnError -= onError;
            Directory.Delete(files, true);
        }
    }

    [Fact]
    public void Job32_ContentFiles_FileHelperUploadsPhotoAndRaisesFinished()
    {
        using var game = new GameFixture("photo_upload");
        bool uploaded = false;
        FileHelper helper = FileHelper.Instance();
        helper.OnUploadFinished += (s, e) => uploaded = true;

        helper.UploadPNGFile("tp1051", "file", new Texture2D(4, 4));

        Assert.True(game.RunUntil(() => uploaded), "upload not finished");
        Assert.Contains("/tp/interface/tp1051", game.Server.Requests);
    }

    [Fact]
    public void Job32_ContentFiles_FormUploadSendsMultipartFieldsAndFile()
    {
        // Binding to port 0 makes the system pick a free port, which is read and released so that
        // HttpListener can take it.
        var free = new System.Net.Sockets.TcpListener(IPAddress.Loopback, 0);
        free.Start();
        int port = ((IPEndPoint)free.LocalEndpoint).Port;
        free.Stop();
        var listener = new HttpListener();
        listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        listener.Start();
        try
        {
            // One request is served on a background task; its content type and body are returned
            // joined by a newline.
            System.Threading.Tasks.Task<string> received = System.Threading.Tasks.Task.Run(() =>
            {
                HttpListenerContext context = listener.GetContext();
                string body = new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd();
                string type = context.Request.ContentType;
                context.Response.StatusCode = 200;
                context.Response.Close();
                return type + "\n" + body;
            });

            var parameters = new Dictionary<string, object>
            {
                ["member_no"] = "1001",
                ["photo"] = new FormUpload.FileParameter(Encoding.ASCII.GetBytes("PNGDATA"), "me.png", "image/png"),
            };
            using (HttpWebResponse response = FormUpload.MultipartFormDataPost("http://127.0.0.1:" + port + "/upload", "Englider2", parameters))
                Assert.Equal(HttpStatusCode.OK, response.StatusCode);

            // Split with a count of 2 cuts only at the first newline, so the body keeps its own
            // line breaks.
            string[] request = received.Result.Split('\n', 2);
            // "boundary=" is 9 characters long, so the boundary value starts right after it.
            string boundary = request[0].Substring(request[0].IndexOf("boundary=") + 9);
            // The exact multipart body expected: parts in the dictionary's insertion order, the
            // file part with its name and content type, and a closing boundary ending in "--".
            Assert.Equal("--" + boundary + "\r\nContent-Disposition: form-data; name=\"member_no\"\r\n\r\n1001\r\n"
                + "--" + boundary + "\r\nContent-Disposition: form-data; name=\"photo\"; filename=\"me.png\";\r\nContent-Type: image/png\r\n\r\nPNGDATA"
                + "\r\n--" + boundary + "--\r\n", request[1]);
        }
        finally { listener.Stop(); }
    }

    // A 440 Hz tone of 0.5 s, mono at 22,050 Hz (LAME adds its own delay and padding frames).
    static readonly string Tone22k = Path.Combine(GameFixture.SourceFolder(), "data", "tone440_22050.mp3");

    [Fact]
    public void Job32_ContentFiles_Mp3ToWavWritesPcmOfTheSameLength()
    {
        using var game = new GameFixture();
        string mp3 = Path.Combine(game.DataPath, "word.mp3"), wav = Path.Combine(game.DataPath, "word.wav");
        File.Copy(Tone22k, mp3);

        ContentsHelper.Instance.Mp3ToWav(mp3, wav);
        // A missing source must not throw, and the assert below shows no WAV is written for it.
        ContentsHelper.Instance.Mp3ToWav(Path.Combine(game.DataPath, "missing.mp3"), Path.Combine(game.DataPath, "missing.wav"));

        byte[] data = File.ReadAllBytes(wav);
        // The data chunk is found by searching for its ASCII tag, not by assuming a fixed header
        // size.
        int chunk = Encoding.ASCII.GetString(data).IndexOf("data");
        Assert.Equal("RIFF", Encoding.ASCII.GetString(data, 0, 4));
        // In the WAV header, offset 24 holds the sample rate, offset 22 the channel count and
        // offset 34 the bits per sample: 22,050 Hz, mono, 16 bit.
        Assert.Equal(22050, BitConverter.ToInt32(data, 24));
        Assert.Equal((short)1, BitConverter.ToInt16(data, 22));
        Assert.Equal((short)16, BitConverter.ToInt16(data, 34));
        // The data size halved gives the sample count at 16-bit mono: 0.5 s at 22,050 Hz is at
        // least 11,025 samples, and the upper bound leaves room for the encoder's delay and
        // padding.
        Assert.InRange(BitConverter.ToInt32(data, chunk + 4) / 2, 11025, 13824);
        Assert.False(File.Exists(Path.Combine(game.DataPath, "missing.wav")));
    }

    [Fact]
    public void Job32_ContentFiles_Mp3PlayerPlaysClipToTheEndAndTesterShowsIt()
    {
        using var game = new GameFixture();
        string mp3 = Path.Combine(game.DataPath, "my song.mp3");
        File.Copy(Tone22k, mp3);
        GameObject player = new GameObject("MP3Player");
        player.AddComponent<AudioSource>();
        player.AddComponent<MP3Player>();
        MP3PlayerTester tester = game.Root<MP3PlayerTester>();
        int opened = 0, errors = 0;
        EventHandler onOpen = (s, e) => opened++, onError = (s, e) => errors++;
        MP3Player.OnOpenFinished += onOpen;
        MP3Player.OnPlayError += onError;
        try
        {
            MP3Player.Open(mp3);
            Assert.True(game.RunUntil(() => opened == 1), "not opened");
            Assert.Equal(22050, player.GetComponent<AudioSource>().clip.frequency);
            // The same allowance in seconds: at least 0.5 s of tone, with some padding added.
            Assert.InRange(MP3Player.Length, 0.5f, 0.63f);

            MP3Player.Play();
            game.Frames(3);
            Assert.StartsWith("isPlaying:True (", tester._guiText.text);
            // Playback ends within 30 frames; after finishing, isPlaying is false and Length is
            // reset to 0.
            Assert.True(game.RunUntil(() => tester._guiText1.text == "OnPlayFinished", 30), "not finished");
            Assert.False(MP3Player.isPlaying);
            Assert.Equal(0f, MP3Player.Length);

            MP3Player.Open(Path.Combine(game.DataPath, "missing.mp3"));
            // Opening a missing file raises OnPlayError rather than OnOpenFinished.
            Assert.True(game.RunUntil(() => errors == 1), "no error for a missing file");
        }
        finally
        {
            MP3Player.OnOpenFinished -= onOpen;
            MP3Player.OnPlayError -= onError;
        }
    }

    [Fact]
    public void Job32_ContentFiles_MoviePlaysTheOgvOfAnMp4LoopingUntilClosed()
    {
        using var game = new GameFixture();
        game.Root<Perform>();
        game.Root<BattleSocketManager>();
        // The battle connection is opened so that the session state can show M_PLAY while a movie
        // plays and M_IDLE after it closes.
        BattleSocketManager.Connect2BattleServer("100", "ws://127.0.0.1:" + game.Server.Port + "/battle");
        GameObject prefab = (GameObject)Resources.Load("Prefabs/MovieTexture");
        prefab.AddComponent<BoxCollider>();
        prefab.AddComponent<Renderer>();
        prefab.AddComponent<MovieTexturePlayer>();

        // An empty path makes no movie object.
        MoviePlayer.Play("", 0);
        game.Frames(1);
        Assert.Null(GameObject.Find("MovieTexture(Clone)"));

        MoviePlayer.Play("http://upload.example/mov/intro|1.mp4", 0);
        game.Frames(3);

        GameObject movie = GameObject.Find("MovieTexture(Clone)");
        // The prefab may hold more than one VideoPlayer; the one given a URL is the one that
        // plays.
        VideoPlayer video = movie.GetComponents<VideoPlayer>().Single(v => v.url != null);
        // The .mp4 path plays as .ogv, and the "|" in the name is escaped as %7C.
        Assert.Equal("http://upload.example/mov/intro%7C1.ogv", video.url);
        Assert.True(video.isPlaying && video.isLooping);
        Assert.Equal(new Vector3(Screen.width, Screen.height, 1), movie.transform.localScale);
        Assert.True(MoviePlayer.isMoviePlayer);
        Assert.Equal(com.timecontents.tp.client.SessionStateType.M_PLAY, BattleSocketManager._channel.SessionState);

        // The movie's buttons, as MovieTextureClick sends them: a tap pauses, play resumes, close stops.
        GameObject buttons = movie.GetComponent<MovieTexturePlayer>().PlayCloseBtn;
        void Click(string target)
        {
            MovieTextureClick click = new GameObject(target).AddComponent<MovieTextureClick>();
            (click.targetName, click._Texture) = (target, movie);
            click.SendMessage("OnClick");
        }
        // Taps in turn: the movie tap pauses it and shows the buttons, BtnPlay hides them and
        // resumes, and a second tap pauses it again.
        foreach (string target in new[] { "MovieTexture", "BtnPlay", "MovieTexture" })
        {
            Click(target);
            game.Frames(1);
            Assert.Equal(target == "MovieTexture", buttons.activeSelf);
            Assert.Equal(target != "MovieTexture", video.isPlaying);
        }
        Click("BtnClose");
        game.Frames(2);
        Assert.Null(GameObject.Find("MovieTexture(Clone)"));
        Assert.Equal(com.timecontents.tp.client.SessionStateType.M_IDLE, BattleSocketManager._channel.SessionState);
        // The session is logged out so the battle connection does not outlive this test.
        BattleSocketManager.BattleSessionLogout();
    }

    [Fact]
    public void Job32_ContentFiles_ContentsHelperTesterDownloadsItsThreeProducts()
    {
        using var game = new GameFixture();
        var errors = new List<string>();
        EventHandler<ContentsHelperEventArgs> onError = (s, e) => errors.Add(e._product_id);
        // The content root is set before the tester is created, so its downloads use this test's
        // folder.
        Contents(game);
        Managers(game);
        game.Root<ContentsHelperTester>();
        ContentsHelper.OnError += onError;
        try
        {
            // Its addresses name a host of its own (ContentsHelper's WebClient goes there), so each download fails.
            Assert.True(game.RunUntil(() => GameFixture.Label("SelectMsgLabel") == "LIB_MSG_001", 600), "no retry offer");
            PopupManager.ForwardCancelEvent();
            game.Frames(10);
            Assert.Equal(new[] { "id_0001", "id_0002", "id_0003" }, errors);
        }
        finally { ContentsHelper.OnError -= onError; }
    }

    [Fact]
    public void Job32_ContentFiles_ZipTestGzipsTheRecordingInTheDataFolder()
    {
        using var game = new GameFixture();
        string wav = Path.Combine(Application.persistentDataPath, "C000072653_20130828194306_3.wav");
        File.WriteAllText(wav, "RIFF recording");

        // On its first frame ZipTest gzips the named recording into a .gz file of the same name
        // beside it.
        game.Root<ZipTest>();
        game.Frames(1);

        string gz = Path.Combine(Application.persistentDataPath, "C000072653_20130828194306_3.gz");
        using var unzip = new ICSharpCode.SharpZipLib.GZip.GZipInputStream(File.OpenRead(gz));
        Assert.Equal("RIFF recording", new StreamReader(unzip).ReadToEnd());
    }

    class TapRecorder : MonoBehaviour
    {
        /// <summary>
        /// Counts the OnSingleTap messages that the tester sends to its own object.
        /// </summary>
        public int singles;
        void OnSingleTap(TapGesture gesture) { singles++; }
    }

    [Fact]
    public void Job32_ContentFiles_TapTesterGetsSingleTapOnlyWithoutASecondTap()
    {
        using var game = new GameFixture();
        // The last tap time is a private static field, so it outlives a test; it is reset here and
        // again at the end.
        var last = typeof(TapGestureEx).GetField("lastTapTime4DbClick", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static);
        last.SetValue(null, 0f);
        game.Root<TapGestureEx>();
        TapGestureExTester tester = game.Root<TapGestureExTester>();
        TapRecorder recorder = tester.gameObject.AddComponent<TapRecorder>();
        game.Frames(30);

        tester.SendMessage("OnTap", new TapGesture());
        game.Frames(20);
        // One tap with nothing after it for 20 frames gives one single tap.
        Assert.Equal(1, recorder.singles);

        // Two taps 5 frames apart count as a double tap, so the single-tap count stays at 1.
        tester.SendMessage("OnTap", new TapGesture());
        game.Frames(5);
        tester.SendMessage("OnTap", new TapGesture());
        game.Frames(20);
        Assert.Equal(1, recorder.singles);
        last.SetValue(null, 0f);
    }
}
