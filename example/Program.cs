using GALREVAN.NewsMng.Host;

// Starts the news module the way a host web application does, then stops it.
using var host = NewsHost.Start();
Console.WriteLine("News module started.");
