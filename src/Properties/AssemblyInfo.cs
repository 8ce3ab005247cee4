using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[assembly: AssemblyTitle("SoftwareUpdateTool")]
[assembly: AssemblyDescription("Updates the firmware of a phone over USB")]
[assembly: AssemblyProduct("SoftwareUpdateTool")]
[assembly: ComVisible(false)]
[assembly: AssemblyVersion("1.0.5.0")]
[assembly: AssemblyFileVersion("1.0.5.0")]
[assembly: InternalsVisibleTo("SoftwareUpdateTool.Tests")]
