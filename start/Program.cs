// The start: does the engine's part for the game. It builds the scene, runs the frame loop and
// reads typed commands, one a line, in place of the player's devices and clicks. --debug gives a
// debug start. The end of input, or Application.Quit, ends the run. Web requests go through the
// http_proxy variable, else to the time service stand-in on 127.0.0.1:8081, never to the real host.
using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using UnityEngine;

if (Environment.GetEnvironmentVariable("http_proxy") == null)
    HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:8081");

bool quit = false;
Application.quitting += () => quit = true;

GameScene scene = GameScene.Build(args.Contains("--debug"));
scene.Frame();
Console.WriteLine("commands: wait S | press KEY | hold KEY | release KEY | touch X1 Y1 X2 Y2 | axis NAME V | tilt X Y Z | click OBJECT METHOD [ARG] | show");

string line;
while (!quit && (line = Console.ReadLine()) != null)
{
    try
    {
        scene.Run(line);
    }
    catch (Exception e)
    {
        Console.WriteLine("error: " + (e.InnerException ?? e).Message);
    }
}
