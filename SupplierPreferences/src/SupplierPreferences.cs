/*
 * Abstract base for one supplier's settings, reading typed values from one of two sources. If a
 * native export returns non-empty enterprise options text, reads parse that INI text. Otherwise
 * reads go to the host options reader. Writes always go to the host options writer. Subclasses
 * name the supplier and handle loading and saving; that name picks the default section and the INI
 * section.
 */
using System;
using System.Runtime.InteropServices;
using Melnotro.DXP;
using IniParser;
using IniParser.Model;
using IniParser.Parser;

namespace SupplierPreferences
{
    public abstract class SupplierPreferences
    {
        /// <summary>
        /// Root of the default section path, giving "IntegratedLibrary\&lt;supplier&gt;" when no
        /// section is passed.
        /// </summary>
        public const string IntegratedLibrary = "IntegratedLibrary";

        /// <summary>
        /// The reader and writer are created once in the constructor and are the ones used for
        /// every property read and write. The public GetOptionsReader and GetOptionsWriter build
        /// new instances and leave these fields alone.
        /// </summary>
        private readonly IClient client;
        private readonly IOptionsReader optionsReader;
        private readonly IOptionsWriter optionsWriter;
        /// <summary>
        /// Guards GetEnterpriseOptions so that loading, calling and freeing the native library do
        /// not interleave across threads.
        /// </summary>
        private readonly object lockObj = new object();

        protected SupplierPreferences(IClient client, string serverName = null, string oldSettingsPath = null)
        {
            this.client = client;
            this.optionsReader = IOptionsManagerHelper.GetOptionsReader(IClientHelper.GetOptionsManager(this.client), serverName, oldSettingsPath);
            this.optionsWriter = IOptionsManagerHelper.GetOptionsWriter(IClientHelper.GetOptionsManager(this.client), serverName);
        }

        /// <summary>
        /// Returns null when there is no client; otherwise builds a fresh reader each call.
        /// </summary>
        public IOptionsReader GetOptionsReader(string serverName, string oldSettingsPath)
        {
            if (client == null)
            {
                return null;
            }

            var optionsManager = IClientHelper.GetOptionsManager(client);
            return IOptionsManagerHelper.GetOptionsReader(optionsManager, serverName, oldSettingsPath);
        }

        public IOptionsWriter GetOptionsWriter(string serverName)
        {
            if (client == null)
            {
                return null;
            }

            var optionsManager = IClientHelper.GetOptionsManager(client);
            return IOptionsManagerHelper.GetOptionsWriter(optionsManager, serverName);
        }

        /// <summary>
        /// Empty section and supplier names fall through to the default
        /// "IntegratedLibrary\&lt;supplier&gt;" section.
        /// </summary>
        public T GetProperty<T>(string propertyName, T defaultValue)
        {
            return GetProperty(string.Empty, propertyName, defaultValue);
        }

        public T GetProperty<T>(string sectionName, string propertyName, T defaultValue)
        {
            return GetProperty(sectionName, string.Empty, propertyName, defaultValue);
        }

        /// <summary>
        /// Enterprise options take priority. When they are present, sectionName is ignored and only
        /// supplierName (or GetSupplierName) selects the INI section. The native library is loaded
        /// again on every call.
        /// </summary>
        public T GetProperty<T>(string sectionName, string supplierName, string propertyName, T defaultValue)
        {
            var enterpriseOptions = GetEnterpriseOptions();
            return !string.IsNullOrEmpty(enterpriseOptions)
                ? GetPropertyFromIni(enterpriseOptions, supplierName, propertyName, defaultValue)
                : GetPropertyFromOptionsReader(sectionName, supplierName, propertyName, defaultValue);
        }

        /// <summary>
        /// Writes never consult enterprise options. Section examples: ("", "Acme") gives
        /// "IntegratedLibrary\Acme", ("Root", "Acme") gives "Root\Acme", and ("Root", "") stays
        /// "Root". Unlike reads, a failure here is not caught.
        /// </summary>
        public void SetProperty<T>(string sectionName, string supplierName, string propertyName, T value)
        {
            if (string.IsNullOrEmpty(sectionName))
            {
                sectionName = GetSectionName(supplierName);
            }
            else if (!string.IsNullOrEmpty(supplierName))
            {
                sectionName = $"{sectionName}\\{supplierName}";
            }

            // The branch follows the declared T, not the runtime value, so T = long throws even
            // for small values and nothing is written.
            switch (Type.GetTypeCode(typeof(T)))
            {
                case TypeCode.Boolean:
                    optionsWriter.WriteBoolean(sectionName, propertyName, Convert.ToBoolean(value));
                    break;
                case TypeCode.String:
                    optionsWriter.WriteString(sectionName, propertyName, Convert.ToString(value));
                    break;
                case TypeCode.Int32:
                    optionsWriter.WriteInteger(sectionName, propertyName, Convert.ToInt32(value));
                    break;
                case TypeCode.Double:
                    optionsWriter.WriteDouble(sectionName, propertyName, Convert.ToDouble(value));
                    break;
                default:
                    throw new Exception($"Type '{typeof(T).Name}' not supported");
            }
        }

        /// <summary>
        /// Forwards with empty section and supplier, so the value lands in
        /// "IntegratedLibrary\&lt;GetSupplierName()&gt;".
        /// </summary>
        public void SetProperty<T>(string propertyName, T value)
        {
            SetProperty(string.Empty, propertyName, value);
        }

        public void SetProperty<T>(string sectionName, string propertyName, T value)
        {
            SetProperty(sectionName, string.Empty, propertyName, value);
        }

        /// <summary>
        /// Returns an empty string when there is no client, no client API, or the DLL under the
        /// startup folder's system directory cannot be loaded; callers treat empty as "use the
        /// options reader".
        /// </summary>
        public virtual string GetEnterpriseOptions()
        {
            lock (lockObj)
            {
                if (client == null)
                {
                    return string.Empty;
                }

                var clientApi = IClientHelper.GetClientAPI(client);
                if (clientApi == null)
                {
                    return string.Empty;
                }

                var ptrLibrary = LoadLibrary(System.Windows.Forms.Application.StartupPath + @"\system\PartCatalogInterface.dll");
                if (ptrLibrary == IntPtr.Zero)
                {
                    return string.Empty;
                }

                // The export is bound to a stdcall delegate that passes the supplier name in and
                // gets the options text out as BSTRs.
                var ptrFunction = GetProcAddress(ptrLibrary, "GetGlobalOptionsForSupplier");
                var method = Marshal.GetDelegateForFunctionPointer(ptrFunction, typeof(GetGlobalOptionsMethod)) as GetGlobalOptionsMethod;

                if (method != null)
                {
                    // The int the native function returns is not examined; whatever text comes
                    // back through the out parameter is returned.
                    method(GetSupplierName(), out string sourceOptions);
                    // The library is released only after the call returns and its result is held
                    // in a managed string.
                    FreeLibrary(ptrLibrary);
                    return sourceOptions;
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// When no supplier is given, GetSupplierName supplies it; for "Acme" the result is
        /// "IntegratedLibrary\Acme".
        /// </summary>
        private string GetSectionName(string supplierName = null)
        {
            if (string.IsNullOrEmpty(supplierName))
            {
                supplierName = GetSupplierName();
            }
            
            return $"{IntegratedLibrary}\\{supplierName}";
        }

        /// <summary>
        /// Parses the INI text on every call and looks up [supplierName] directly, without the
        /// IntegratedLibrary prefix. A missing section or key, a parse error, a failed conversion
        /// or an unsupported T all yield defaultValue. Example: with "[Acme]" and "Timeout=30",
        /// GetPropertyFromIni&lt;int&gt;(data, "Acme", "Timeout", 5) gives 30, while "Timeout=abc"
        /// gives 5.
        /// </summary>
        public T GetPropertyFromIni<T>(string iniData, string supplierName, string propertyName, T defaultValue)
        {
            var result = defaultValue;
            try
            {
                if (string.IsNullOrEmpty(supplierName))
                {
                    supplierName = GetSupplierName();
                }
                
                var parser = new IniDataParser();
                var optionData = parser.Parse(iniData);
                if (optionData.Sections.ContainsSection(supplierName) && optionData[supplierName].ContainsKey(propertyName))
                {
                    var propValue = optionData[supplierName][propertyName];
                    switch (Type.GetTypeCode(typeof(T)))
                    {
                        case TypeCode.Boolean:
                            result = (T)Convert.ChangeType(Convert.ToBoolean(propValue), typeof(T));
                            break;
                        case TypeCode.Int32:
                            result = (T) Convert.ChangeType(Convert.ToInt32(propValue), typeof(T));
                            break;
                        case TypeCode.Double:
                            result = (T)Convert.ChangeType(Convert.ToDouble(propValue), typeof(T));
                            break;
                        case TypeCode.String:
                            result = (T) Convert.ChangeType(propValue, typeof(T));
                            break;
                        default:
                            throw new Exception($"Type '{typeof(T).Name}' not supported");
                    }
                }
            }
            catch (Exception)
            {
                // Ignore
            }

            return result;
        }
        
        /// <summary>
        /// Resolves the section the same way as SetProperty, then passes defaultValue, converted to
        /// the concrete type, as the reader's own fallback. Any exception, including an unsupported
        /// T, returns defaultValue unchanged.
        /// </summary>
        private T GetPropertyFromOptionsReader<T>(string sectionName, string supplierName, string propertyName, T defaultValue)
        {
            if (string.IsNullOrEmpty(sectionName))
            {
                sectionName = GetSectionName(supplierName);
            }
            else if (!string.IsNullOrEmpty(supplierName))
            {
                sectionName = $"{sectionName}\\{supplierName}";
            }
            
            try
            {
                switch (Type.GetTypeCode(typeof(T)))
                {
                    case TypeCode.Boolean:
                        return (T)Convert.ChangeType(optionsReader.ReadBoolean(sectionName, propertyName, Convert.ToBoolean(defaultValue)), typeof(T));
                    case TypeCode.String:
                        return (T)Convert.ChangeType(optionsReader.ReadString(sectionName, propertyName, Convert.ToString(defaultValue)), typeof(T));
                    case TypeCode.Int32:
                        return (T)Convert.ChangeType(optionsReader.ReadInteger(sectionName, propertyName, Convert.ToInt32(defaultValue)), typeof(T));
                    case TypeCode.Double:
                        return (T)Convert.ChangeType(optionsReader.ReadDouble(sectionName, propertyName, Convert.ToDouble(defaultValue)), typeof(T));
                    default:
                        throw new Exception($"Type '{typeof(T).Name}' not supported");
                }
            }
            catch (Exception)
            {
                return defaultValue;
            }
        }

        /// <summary>
        /// Must match the native export: stdcall, Unicode, a BSTR input name, a BSTR output string
        /// and an int result.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall, CharSet = CharSet.Unicode)]
        private delegate int GetGlobalOptionsMethod([MarshalAs(UnmanagedType.BStr)] string supplierName, [MarshalAs(UnmanagedType.BStr)] out string data);

        /// <summary>
        /// Win32 calls used to load the DLL at run time, find the export by name and release the
        /// module.
        /// </summary>
        [DllImport("kernel32.dll")]
        private static extern IntPtr LoadLibrary(string dllToLoad);
        [DllImport("kernel32.dll")]
        private static extern IntPtr GetProcAddress(IntPtr module, string procedureName);
        [DllImport("kernel32.dll")]
        private static extern bool FreeLibrary(IntPtr module);

        /// <summary>
        /// Supplies the default section name, the INI section and the name sent to the native
        /// export. Load, LoadFromString and Save are left entirely to subclasses.
        /// </summary>
        public abstract string GetSupplierName();
        public abstract void Load(string path = null);
        public abstract void LoadFromString(string data);
        public abstract void Save();
    }
}
