// The launcher icon is tapped: the Android stand-in creates the application context and starts the
// MainLauncher (SplashActivity), which starts MainActivity (Forms.Init, LoadApplication(new App())).
// Prints each page that appears (alerts are printed by the Forms stand-in), pumps the main thread until
// standard input closes, then pauses and destroys the activity.
using System;
using System.Threading;
using System.Threading.Tasks;
using Stubs;

FormsPlatform.PageAppeared += page => Console.WriteLine($"page: {page.GetType().Name} \"{page.Title}\"");
AndroidSystem.Start(typeof(VelreRex.Droid.SplashActivity).Assembly);
Task input = Task.Run(() => { while (Console.ReadLine() != null) { } });
MainLoop.RunUntil(() => input.IsCompleted, Timeout.InfiniteTimeSpan);
AndroidSystem.Pause();
AndroidSystem.Destroy();
