using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("WelviVio.Tests")]
