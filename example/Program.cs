// Starts the game as the engine would: loads the scene, then runs one command a line from standard input.
Scene.Load();
for (string line; (line = System.Console.ReadLine()) != null;) Scene.Command(line);
