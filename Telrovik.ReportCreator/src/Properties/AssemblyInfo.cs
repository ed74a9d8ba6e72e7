[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Telrovik.Tests")]
