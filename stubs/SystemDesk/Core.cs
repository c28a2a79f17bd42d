// Stands in for SystemDesk: its extension loader, logging monitors and messages.
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition.Hosting;
using System.Diagnostics;
using System.IO;

namespace torneTec.SystemDesk.Core
{
    public static class ExtensionLoader
    {
        public static IEnumerable<Lazy<T, TMetadata>> LoadExtensions<T, TMetadata>(string filePattern, string contractName)
        {
            var pattern = filePattern.Replace('\\', Path.DirectorySeparatorChar);
            var folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, Path.GetDirectoryName(pattern));
            var container = new CompositionContainer(new DirectoryCatalog(folder, Path.GetFileName(pattern)));
            return container.GetExports<T, TMetadata>(contractName);
        }
    }
}

namespace torneTec.SystemDesk.Core.Logging
{
    public interface ILoggingMonitor
    {
    }

    public static class LoggingMonitor
    {
        public static T GetInstance<T>(string text) where T : ILoggingMonitor
        {
            return (T)Activator.CreateInstance(typeof(T), text);
        }
    }

    public class PerformanceLoggingMonitor : ILoggingMonitor, IDisposable
    {
        private readonly string text;
        private readonly Stopwatch stopwatch = Stopwatch.StartNew();

        public PerformanceLoggingMonitor(string text)
        {
            this.text = text;
        }

        public void Dispose()
        {
            Trace.WriteLine(text + ": " + stopwatch.ElapsedMilliseconds + " ms");
        }
    }
}

namespace torneTec.SystemDesk.Core.Messages
{
    public class RawMessage
    {
        private readonly List<string> parameters = new List<string>();

        public string ModuleName { get; set; }

        public int MainModuleNumber { get; set; }

        public int SubModuleNumber { get; set; }

        public int MessageCode { get; set; }

        public IList<RawMessage> ChildMessages { get; } = new List<RawMessage>();

        public IEnumerable<string> Parameters
        {
            get { return parameters; }
        }

        public void AddParameter(string parameter)
        {
            parameters.Add(parameter);
        }
    }

    public class ErrorMessage : RawMessage
    {
    }
}
