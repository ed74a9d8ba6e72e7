using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("Telrovik.Tests")]
