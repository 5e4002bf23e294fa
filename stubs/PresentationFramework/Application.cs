// Mono-only stand-in for WPF's PresentationFramework, which Mono lacks. It holds just the base
// classes of the programs' App and windows, so that classes holding an App (Class_Registry) load
// under Mono in the tests. It is copied beside the test assemblies only; Windows builds use real WPF.
namespace System.Windows
{
    public class Application
    {
        protected virtual void OnStartup(StartupEventArgs e)
        {
        }
    }

    public class StartupEventArgs : EventArgs
    {
    }

    public class Window
    {
    }
}
