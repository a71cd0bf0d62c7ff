using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[assembly: AssemblyTitle("authKeyManager")]
[assembly: AssemblyDescription("Fast and simple approach to authorization key database, that contains all the features of online database - untraceable, multiple access, but no Internet connection required.")]
[assembly: AssemblyConfiguration("")]
[assembly: AssemblyCompany("SyraLin")]
[assembly: AssemblyProduct("authManager")]
[assembly: AssemblyCopyright("Copyright © SyraLin 2018-2021, build 2022")]
[assembly: AssemblyTrademark("")]
[assembly: AssemblyCulture("")]
[assembly: ComVisible(false)]
[assembly: Guid("2e5bd956-9c9c-4a86-96b5-31dd20c11ac1")]
[assembly: AssemblyVersion("1.0.0")]
[assembly: AssemblyFileVersion("1.0.0.0")]
