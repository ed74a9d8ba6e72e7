using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("DataAccessLayer")]
[assembly: InternalsVisibleTo("WebAPIServer")]
[assembly: InternalsVisibleTo("BusinessLogicLayer.UnitTests")]
[assembly: InternalsVisibleTo("Telrovik.Tests")]
