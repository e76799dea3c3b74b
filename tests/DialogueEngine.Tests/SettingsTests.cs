/*
 * Tests key-value settings in two forms: in-memory scene settings, and a persistor that writes
 * values, including encrypted ones, to a file in a folder. The persistor tests reload from a
 * second instance, so values must reach disk. xUnit builds a new class instance for each test, so
 * each test gets its own temp folder, which Dispose deletes with all its contents.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Xml;
using DialogueEngine.Lib;
using DialogueEngine.Objects;
using Xunit;

namespace DialogueEngine.Tests
{
    public class SettingsTests : IDisposable
    {
        private string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());

        public SettingsTests()
        {
            Directory.CreateDirectory(folder);
        }

        public void Dispose()
        {
            Directory.Delete(folder, true);
        }

        [Fact]
        public void SceneSettingsKeepStringAndIntValuesByKey()
        {
            SceneSettings settings = new SceneSettings();
            settings.setValue("round", 2);
            settings.setValue("title", "vote");
            // Set with a Setting replaces the earlier int value for the same key, so "round" reads
            // back as 3.
            settings.Set(new Setting("round", "3"));

            Assert.True(settings.Exists("title"));
            Assert.False(settings.Exists("missing"));
            Assert.Equal(3, settings.Get("round").IntValue);
            Assert.Equal("vote", settings.Get("title").Value);
            // IntValue parses the stored string, so a non-numeric value throws FormatException.
            Assert.Throws<FormatException>(() => settings.Get("title").IntValue);
        }

        [Fact]
        public void PersistorStoresPlainIntAndEncryptedValuesUnderNormalisedKeysInItsFile()
        {
            Persistor p = new Persistor(folder, "App");
            p.Encryptor = new Encryptor("phrase");
            Assert.False(p.Exists("Start Up"));
            p.setValue("Start Up", "yes");
            Assert.True(p.Exists("Start Up"));
            p.setIntValue("Width", 1024);
            p.setValue("Name", "not a number");
            p.SetEncValue("password", "secret");

            // A second instance on the same folder and name reads the values the first one wrote.
            Persistor reloaded = new Persistor(folder, "App");
            // Keys are looked up with spaces and case ignored: "Start Up", "startup" and "START
            // UP" all match.
            Assert.Equal("yes", reloaded.getValue("startup"));
            Assert.True(reloaded.Exists("START UP"));
            Assert.False(reloaded.Exists("missing"));
            Assert.Equal(1024, reloaded.getIntValue("width"));
            // getIntValue returns 0 both for a value that is not a number and for a missing key.
            Assert.Equal(0, reloaded.getIntValue("name"));
            Assert.Equal(0, reloaded.getIntValue("missing"));
            Assert.NotEqual("secret", reloaded.getValue("password"));
            Assert.Equal("secret", reloaded.GetDecValue("password", new Encryptor("phrase")));
            // Without an encryptor, GetDecValue throws exactly System.Exception, since
            // Assert.Throws rejects subtypes.
            Assert.Throws<Exception>(() => reloaded.GetDecValue("password"));
        }

        [Fact]
        public void EncryptorRoundTripsOnlyWithTheSamePassphrase()
        {
            string secret = new Encryptor("phrase").Enc("meet at noon");

            Assert.NotEqual("meet at noon", secret);
            Assert.Equal("meet at noon", new Encryptor("phrase").Dec(secret));
            // An empty string encrypts to an empty string.
            Assert.Equal("", new Encryptor("phrase").Enc(""));
            // A different passphrase fails with a CryptographicException or a subtype.
            Assert.ThrowsAny<CryptographicException>(() => new Encryptor("other phrase").Dec(secret));
        }

        [Fact]
        public void LoadingRejectsSettingsAndDimensionsWithMissingAttributes()
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml("<scenesettings><setting key=\"round\" /></scenesettings>");
            // The setting has no value attribute, and FromXml is expected to fail with
            // NullReferenceException.
            Assert.Throws<NullReferenceException>(() => new SceneSettings().FromXml(doc.DocumentElement, null));

            doc.LoadXml("<dimension width=\"1\" height=\"2\" />");
            // Even with width and height present, this element is expected to fail the same way.
            Assert.Throws<NullReferenceException>(() => new Dimension().FromXml(doc.DocumentElement, null));
        }
    }
}
