using System.Reflection;

[assembly: AssemblyCompany(CommonAssemblyInfo.Company)]
[assembly: AssemblyProduct(CommonAssemblyInfo.Product)]
[assembly: AssemblyVersion(CommonAssemblyInfo.Version)]
[assembly: AssemblyFileVersion(CommonAssemblyInfo.FileVersion)]
[assembly: AssemblyCopyright(CommonAssemblyInfo.Copyright)]

[assembly: AssemblyConfiguration("")]
[assembly: AssemblyTrademark("")]
[assembly: AssemblyCulture("")]
