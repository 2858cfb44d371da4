using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Web;
using System.Configuration;
using CalraNor.Common.Database;
using CalraNor.Common.Database.Bean;
using CalraNor.Heper.Database;
using CalraNor.Views.Items;

namespace System.Runtime.CompilerServices
{
    /// <summary>
    /// .NET Framework 4.8 does not declare it; the compiler only needs the name.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, Inherited = false)]
    internal sealed class ModuleInitializerAttribute : Attribute
    {
    }
}

namespace TorviTro.Tests
{
    internal static class TestsModule
    {
        /// <summary>
        /// The one set-up of every test, before any test runs: the test App.config stays readable
        /// (it must before ConfigHelper's first use) and the database layer is up.
        /// </summary>
        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void Init()
        {
            TestDatabase.Init();
        }
    }

    /// <summary>
    /// Brings up the program's database layer once from the test App.config, as start-up does.
    /// </summary>
    public static class TestDatabase
    {
        private static readonly object initLock = new object();

        static TestDatabase()
        {
            KeepClientConfiguration();
            // Under Mono the WPF assemblies are missing, so the first method naming DialogTools (the
            // helpers' batch insert does, in an error branch) fails to compile; once the type has
            // failed to load, such methods compile and run as long as that branch is not taken.
            try
            {
                NameDialogTools();
            }
            catch (Exception)
            {
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void NameDialogTools()
        {
            DialogTools.CloseCurrentDialog();
        }

        /// <summary>
        /// Mono only: the first use of HttpRuntime (ConfigHelper's cache) replaces
        /// ConfigurationManager's configuration system with System.Web's, which has no appSettings;
        /// .NET Framework keeps it. Starts HttpRuntime and puts the client system back.
        /// </summary>
        private static void KeepClientConfiguration()
        {
            FieldInfo field = typeof(ConfigurationManager).GetField("configSystem", BindingFlags.NonPublic | BindingFlags.Static);
            if (field == null)
            {
                return;
            }
            object client = field.GetValue(null);
            object started = HttpRuntime.Cache;
            field.SetValue(null, client);
        }

        /// <summary>
        /// A DAO's row or filter from column/value pairs.
        /// </summary>
        public static Dictionary<string, ParamBean> Row(params string[] pairs)
        {
            Dictionary<string, ParamBean> row = new Dictionary<string, ParamBean>();
            for (int i = 0; i < pairs.Length; i += 2)
            {
                row.Add(pairs[i], new ParamBean(pairs[i + 1]));
            }
            return row;
        }

        public static void Init()
        {
            lock (initLock)
            {
                if (DbHelper.CurrentHelper == null)
                {
                    DbManager.Instance.ReadConfguration();
                    DbManager.Instance.Init();
                }
            }
        }
    }
}
