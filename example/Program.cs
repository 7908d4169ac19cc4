// Plays the loader's and the game's part: loads the plug-in, loads the enemy data, builds an enemy,
// then turns the setting off and on again, printing the targets' looks after each step.
using System;
using Arachnophobia;
using Assets.Scripts.Actors.Enemies;
using Example;

var plugin = new Plugin();
plugin.Load();

var records = Records.All();
new DataManager().Load(records);
Print("enemy data loaded");

new Enemy().InitEnemy(records[0]);
Print("first enemy built");

// Bound again, the setting gives back the plug-in's own entry, as the loader's settings menu changes it.
var enabled = plugin.Config.Bind("General", "Enabled", true, "");
enabled.Value = false;
Print("Enabled off");
enabled.Value = true;
Print("Enabled on");

void Print(string step)
{
    Console.WriteLine($"-- {step}");
    foreach (var d in records.GetRange(0, 4))
        Console.WriteLine($"   {d.enemyName}: {d.animation.name}, {d.material.name}, rotation {d.rendererRotationOffset}, "
            + $"offset {d.rendererOffset}, scale {d.rendererScale:0.###}, collider r={d.colliderRadius:0.###} "
            + $"centre {d.colliderCenter} height {d.overrideHeight:0.###}");
}
