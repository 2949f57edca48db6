using System.Reflection;

[assembly: AssemblyTitle("[REPLACE_NAMESPACE]")]
[assembly: AssemblyVersion("1.0.*")]
