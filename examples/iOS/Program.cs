// Starts the iOS head as the phone does when the app's icon is tapped: the runtime calls the head's
// Main (Application.Main), which calls UIApplication.Main, which creates the AppDelegate and calls
// FinishedLaunching. Prints each page that appears and each alert, runs the main thread until standard
// input closes, then sends the app to the background.
using System;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Stubs;

FormsPlatform.PageAppeared += page => Console.WriteLine($"page: {page.GetType().FullName} \"{page.Title}\"");
typeof(VelreRex.iOS.Application).GetMethod("Main", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, new object[] { args });
Task input = Task.Run(() => { while (Console.ReadLine() != null) { } });
MainLoop.RunUntil(() => input.IsCompleted, Timeout.InfiniteTimeSpan);
IOSSystem.Background();
MainLoop.Pump();
