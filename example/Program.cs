// The start: does Unity's part for the game. It registers the scenes' builders, loads "Menu" and runs
// frames of 1/60 s from the commands typed one a line, until the input ends or the game quits.
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

Host.Register();
SceneManager.LoadScene("Menu");
// One frame first runs the menu scripts' Start before the first status is printed.
Engine.Frame(Host.step);
Console.WriteLine(Host.Status());
string line;
while (!Application.quitRequested && (line = Console.ReadLine()) != null)
{
    Host.Command(line);
    Console.WriteLine(Host.Status());
}
