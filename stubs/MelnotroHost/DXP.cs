// Stand-in for the CAD host SDK's Melnotro.DXP (client, options store, options page), which only the
// host program has: options are kept in memory by server, section and name, and there is no client API.
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Melnotro.DXP
{
    public interface IClient
    {
        OptionsManager OptionsManager { get; }
    }

    public class Client : IClient
    {
        public OptionsManager OptionsManager { get; } = new OptionsManager();
    }

    public static class IClientHelper
    {
        public static OptionsManager GetOptionsManager(IClient client)
        {
            return client?.OptionsManager;
        }

        /// <summary>
        /// There is no host client API here, so this gives nothing.
        /// </summary>
        public static object GetClientAPI(IClient client)
        {
            return null;
        }
    }

    public class OptionsManager
    {
        internal readonly Dictionary<string, object> Values = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
    }

    public static class IOptionsManagerHelper
    {
        public static IOptionsReader GetOptionsReader(OptionsManager manager, string serverName, string oldSettingsPath)
        {
            return manager == null ? null : new Options(manager, serverName);
        }

        public static IOptionsWriter GetOptionsWriter(OptionsManager manager, string serverName)
        {
            return manager == null ? null : new Options(manager, serverName);
        }
    }

    public interface IOptionsReader
    {
        bool ReadBoolean(string section, string name, bool defaultValue);
        string ReadString(string section, string name, string defaultValue);
        int ReadInteger(string section, string name, int defaultValue);
        double ReadDouble(string section, string name, double defaultValue);
    }

    public interface IOptionsWriter
    {
        void WriteBoolean(string section, string name, bool value);
        void WriteString(string section, string name, string value);
        void WriteInteger(string section, string name, int value);
        void WriteDouble(string section, string name, double value);
    }

    internal class Options : IOptionsReader, IOptionsWriter
    {
        private readonly OptionsManager manager;
        private readonly string serverName;

        public Options(OptionsManager manager, string serverName)
        {
            this.manager = manager;
            this.serverName = serverName ?? string.Empty;
        }

        private T Read<T>(string section, string name, T defaultValue)
        {
            return manager.Values.TryGetValue(serverName + "|" + section + "|" + name, out var value)
                ? (T)Convert.ChangeType(value, typeof(T), System.Globalization.CultureInfo.InvariantCulture)
                : defaultValue;
        }

        private void Write(string section, string name, object value)
        {
            manager.Values[serverName + "|" + section + "|" + name] = value;
        }

        public bool ReadBoolean(string section, string name, bool defaultValue) => Read(section, name, defaultValue);
        public string ReadString(string section, string name, string defaultValue) => Read(section, name, defaultValue);
        public int ReadInteger(string section, string name, int defaultValue) => Read(section, name, defaultValue);
        public double ReadDouble(string section, string name, double defaultValue) => Read(section, name, defaultValue);
        public void WriteBoolean(string section, string name, bool value) => Write(section, name, value);
        public void WriteString(string section, string name, string value) => Write(section, name, value);
        public void WriteInteger(string section, string name, int value) => Write(section, name, value);
        public void WriteDouble(string section, string name, double value) => Write(section, name, value);
    }

    public interface ITransportSet
    {
    }

    public interface IOptionsFormDataManager
    {
    }

    public class OptionsFormDataManager : IOptionsFormDataManager
    {
    }

    /// <summary>
    /// The calls the host makes on a plug-in's options page.
    /// </summary>
    public interface IOptionsPage
    {
        void SetDefaultState();
        void MakeReadOnly(bool readOnly);
        void GetStateControls();
        bool GetModified();
        IOptionsFormDataManager GetDataManager();
    }

    public class OptionsForm : Form, IOptionsPage
    {
        private const int WmAppMakeReadOnly = 0x8000 + 414;
        private IOptionsFormDataManager dataManager;

        public void SetDefaultState() => SetDefaultStateImpl();

        /// <summary>
        /// The host says read-only by a message to the page's window procedure, wParam 1 or 0.
        /// </summary>
        public void MakeReadOnly(bool readOnly)
        {
            var message = Message.Create(Handle, WmAppMakeReadOnly, (IntPtr)(readOnly ? 1 : 0), IntPtr.Zero);
            WndProc(ref message);
        }

        public void GetStateControls() => GetStateControlsImpl();
        public bool GetModified() => GetModifiedImpl();
        public IOptionsFormDataManager GetDataManager() => dataManager ?? (dataManager = CreateDataManager());

        protected virtual void SetDefaultStateImpl()
        {
        }

        protected virtual void SetReadOnlyImpl(bool argReadOnly)
        {
        }

        protected virtual void GetStateControlsImpl()
        {
        }

        protected virtual bool GetModifiedImpl()
        {
            return false;
        }

        protected virtual IOptionsFormDataManager CreateDataManager()
        {
            return new OptionsFormDataManager();
        }
    }
}
