// The Lists.asmx stand-in (stubs/ListsAsmx) serves the same site data through these internals.
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("ListsAsmx")]
