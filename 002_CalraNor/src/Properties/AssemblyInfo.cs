using System.Runtime.CompilerServices;

// The tests reach the framework's internal DAOs and services (DaoUser, ServiceMenu, ...).
[assembly: InternalsVisibleTo("TorviTro.Tests")]
