using System;
using System.IO;
using System.Threading;
using Xunit;
using ZenviVia.Json.JsonNETConfig;

namespace TrayPanels.Tests
{
    public class ConfigTests : TempFolder
    {
        private string Write(string name, string json)
        {
            string path = Path.Combine(dir, name);
            // Single quotes become double quotes so the JSON can be written inline, so no test
            // value may contain an apostrophe.
            File.WriteAllText(path, json.Replace('\'', '"'));
            return path;
        }

        /// <summary>
        /// Loads both files the way OnStartup does: the default path first, then the user path.
        /// </summary>
        private Config Load(string defaultJson, string userJson, bool combineLists = false, bool distinctLists = false)
        {
            Config config = new Config();
            config.CombineLists = combineLists;
            config.DistinctLists = distinctLists;
            config.DefaultConfFilePath = Write("default.json", defaultJson);
            config.UserConfFilePath = Write("user.json", userJson);
            return config;
        }

        [Fact]
        public void UserValuesWinOverDefaultsDeepInNestedObjectsWhateverTheirType()
        {
            // Width and Only appear only in the defaults and survive. PositionX changes from a
            // string to a number, and the user value still wins. An absent key reads as null
            // instead of throwing.
            Config config = Load(
                "{'Name':'default','Panel':{'Width':400,'Height':600,'PositionX':'right'},'Only':true}",
                "{'Name':'user','Panel':{'Height':300,'PositionX':20.5}}");

            Assert.Equal("user", config.Global.Name);
            Assert.Equal(400, config.Global.Panel.Width);
            // Whole numbers come back as int, which the program's own casts rely on.
            Assert.IsType<int>(config.Global.Panel.Width);
            Assert.Equal(300, config.Global.Panel.Height);
            Assert.Equal(20.5, config.Global.Panel.PositionX);
            Assert.Equal(true, config.Global.Only);
            Assert.Null(config.Global.Missing);
        }

        [Fact]
        public void ListsKeepTheUserListUnlessCombinedAndDistinct()
        {
            const string defaults = "{'Ids':[2,3],'Plugins':[{'A':true},{'B':false}]}";
            const string user = "{'Ids':[1,2],'Plugins':[{'A':true}]}";

            // By default the user list replaces the default one. Combined lists put user items
            // first and keep duplicates: [1,2] + [2,3] = [1,2,2,3].
            Assert.Equal(new object[] { 1, 2 }, Load(defaults, user).Global.Ids);
            Assert.Equal(new object[] { 1, 2, 2, 3 }, Load(defaults, user, true).Global.Ids);

            // Distinct gives [1,2,3], and objects compare by content: {'A':true} appears once, so
            // Plugins holds A then B.
            Config distinct = Load(defaults, user, true, true);
            Assert.Equal(new object[] { 1, 2, 3 }, distinct.Global.Ids);
            Assert.Equal(2, distinct.Global.Plugins.Count);
            Assert.Equal(false, distinct.Global.Plugins[1].B);
        }

        [Fact]
        public void ListsOfDifferentTypesRefuseToMerge()
        {
            // The merge runs while the paths are set, so Load itself throws. This happens with
            // default flags, both for lists whose element types differ and for a list that mixes
            // types.
            Assert.Throws<TypeMissmatchException>(() => Load("{'Ids':['a']}", "{'Ids':[1]}"));
            Assert.Throws<TypeMissmatchException>(() => Load("{'Ids':[1]}", "{'Ids':[1,'a']}"));
        }

        [Fact]
        public void MissingFilesGiveEmptyConfigs()
        {
            Config config = new Config();
            config.DefaultConfFilePath = Path.Combine(dir, "none.json");
            // Neither file nor the userdata folder exists, and no exception is thrown.
            config.UserConfFilePath = Path.Combine(dir, "userdata", "none.json");

            Assert.Equal(0, config.Default.Count);
            Assert.Equal(0, config.User.Count);
            Assert.Equal(0, config.Global.Count);
        }

        [Fact]
        public void UserConfigCreatedFromDefaultAndSavedIsReadBack()
        {
            Config config = new Config();
            config.DefaultConfFilePath = Write("default.json", "{'Name':'default','Plugins':[]}");
            // userdata/settings does not exist yet, so CreateUserConfigFromDefault has to create
            // the folders.
            config.UserConfFilePath = Path.Combine(dir, "userdata", "settings", "user.json");
            config.CreateUserConfigFromDefault();
            // User reflects the new file only after UpdateAllConfigs.
            config.UpdateAllConfigs();
            Assert.Equal("default", config.User.Name);

            config.Default.Plugins.Add(new ConfigObject("Plugin", true));
            config.SetUserConfig(config.Default);
            config.SaveUserConfig();

            // Only a user path is set, so the values can come only from the saved file.
            Config reread = new Config();
            reread.UserConfFilePath = config.UserConfFilePath;
            Assert.Equal(true, reread.User.Plugins[0].Plugin);
            Assert.Equal(config.Default.ToJsonString(), reread.User.ToJsonString());
        }

        [Fact]
        public void SetDefaultConfigWithNullReloadsTheDefaultFile()
        {
            Config config = Load("{'EnablePlugins':true,'Plugins':[]}", "{'Plugins':[{'Old':true}]}");
            config.Default.Plugins.Add(new ConfigObject("Found", true));

            // Null makes the default file the source again and drops the plugin added in memory;
            // the merged Global still holds the file's keys.
            config.SetDefaultConfig(null);

            Assert.Equal(0, config.Default.Plugins.Count);
            Assert.Equal(true, config.Global.EnablePlugins);
        }

        [Fact]
        public void RewritingTheUserFileReloadsItAndRaisesTheEvent()
        {
            Config config = Load("{'Name':'default'}", "{'Name':'user'}");
            ManualResetEvent changed = new ManualResetEvent(false);
            config.OnUserConfigFileChanged += () => changed.Set();

            // The change arrives through a file notification on another thread, hence the wait of
            // up to 20 seconds before Global is read.
            Write("user.json", "{'Name':'edited'}");

            Assert.True(changed.WaitOne(TimeSpan.FromSeconds(20)));
            Assert.Equal("edited", config.Global.Name);
        }
    }
}
