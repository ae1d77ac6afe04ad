// The host's part: builds an arena from the game's classes, steps frames,
// delivers the engine's messages as physics and game scripts would, and prints what each job did.
// The scripts' and stand-ins' own logs show between the lines marked "*".
using System;
using UnityEngine;

static void Say(string line) => Console.WriteLine("* " + line);

// The arena.
GameManager.Instance.CurrentLevel = 1;
var level = Scenes.Level(2);
var player = Scenes.Player(new Vector3(0, 0, 0));
var enemy1 = Scenes.Enemy("Enemy1", new Vector3(-8, 0, 12));
var enemy2 = Scenes.Enemy("Enemy2", new Vector3(8, 0, 12));
var water = Scenes.Water();
Scenes.Run(1);
foreach (var e in new[] { enemy1, enemy2 })
    Say($"after 1 s {e.name} is at {e.transform.position}, heading {e.transform.forward}");

var contact = enemy1.transform.position + (player.transform.position - enemy1.transform.position).normalized * 0.5f;
enemy1.gameObject.SendMessage("OnCollisionEnter", new Collision(player.GetComponent<Collider>(), contact));
Say($"the player (mass 1.35) hits Enemy1 at {contact}: Enemy1's velocity is {enemy1.GetComponent<Rigidbody>().velocity}");

enemy1.gameObject.SendMessage("OnCollisionEnter", new Collision(water, enemy1.transform.position));
Say($"Enemy1 falls into the water: Objectives {level.Objectives}, player mass {player.GetComponent<Rigidbody>().mass:F2}, " +
    $"scale {player.transform.localScale}, score {player.score}, Enemy1 active {enemy1.gameObject.activeSelf}, splash {GameObject.Find("Splash(Clone)") != null}");

enemy2.gameObject.SendMessage("OnCollisionEnter", new Collision(water, enemy2.transform.position));
Say($"Enemy2 falls into the water unhit: Objectives {level.Objectives}, level-complete panel on {level.levelCompletePanel.activeSelf}, " +
    $"CurrentLevel {GameManager.Instance.CurrentLevel}");
