using System;
using System.Globalization;
using UnityEngine;

// Optional argument: the player's controls, MouseLook or KarakterKontrol (none: CameraController).
CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
Game.Start(args.Length > 0 ? args[0] : "");
for (string line; !Engine.quit && (line = Console.ReadLine()) != null;) Game.Run(line);
