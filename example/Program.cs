using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace QuadaNia.Tutorial.Example
{
	/// <summary>
	/// Plays a small game's part: three buttons and a tutorial over them, one command a line, each
	/// one frame.
	/// </summary>
	static class Program
	{
		static void Main()
		{
			Tutorial tutorial					= Scene.Build();
			Button play							= Scene.AddButton("Play", "Play");
			Button shop							= Scene.AddButton("Shop", "Shop");
			Button bag							= Scene.AddButton("Bag", "Bag");

			tutorial.Initialize(() => Console.WriteLine("Tutorial complete"));
			// The OK button reaches OnButtonClick through the OnClick listener that Scene.Build
			// adds, so "click OK" passes the current lesson.
			tutorial.OnButtonClick				= tutorial.PassCurrentLesson;

			InformativeLesson welcome			= new InformativeLesson();
			InteractLesson2D pressPlay			= new InteractLesson2D();
			TaskLesson2D openBoth				= new TaskLesson2D();

			welcome.CreateLesson("Welcome");
			pressPlay.CreateLesson("Press Play", play, true);
			openBoth.CreateLesson("Open the shop and the bag", new List<Button>{ shop, bag }, new GameObject("Signal"));

			tutorial.AddLesson(welcome);
			tutorial.AddLesson(pressPlay);
			tutorial.AddLesson(openBoth);
			tutorial.StartTutorial();

			// Maps "click" arguments to the game buttons and to the tutorial's own submit button
			// and click space.
			Dictionary<string, Button> buttons	= new Dictionary<string, Button>{
				{ "Play", play }, { "Shop", shop }, { "Bag", bag },
				{ "OK", tutorial.SubmitBtn }, { "ClickSpace", tutorial.ClickSpace.button },
			};

			string line;
			while((line = Console.ReadLine()) != null)
			{
				// Runs of spaces are dropped, so an empty line gives no words and reaches the
				// default branch.
				string[] words					= line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
				string argument					= words.Length > 1 ? words[1] : "";

				switch(words.Length > 0 ? words[0] : "")
				{
					// A single touch in the Ended phase is the input the tests show passing an
					// informative lesson.
					case "tap":		Input.touches	= new[]{ new Touch{ phase = TouchPhase.Ended } }; break;
					case "enter":	Input.keyDown	= KeyCode.KeypadEnter; break;
					case "key":		Input.keyDown	= KeyCode.Space; break;
					// The index follows Scene.TaskButtons, which lists active and inactive
					// overlays alike.
					case "task":	Scene.TaskButtons(tutorial)[int.Parse(argument)].onClick.Invoke(); break;
					case "pass":	tutorial.PassCurrentLesson(); break;
					case "jump":	tutorial.PassLesson(int.Parse(argument)); break;
					case "skip":	tutorial.SkipAllLesson(); break;
					case "force":	tutorial.ForceComplateTutorial(); break;
					// A name missing from the map falls through to the default branch.
					case "click" when buttons.ContainsKey(argument):
						buttons[argument].onClick.Invoke();
						break;
					default:
						Console.WriteLine("unknown command: " + line);
						// Skips the frame and the screen line, so an unknown command never runs
						// Update.
						continue;
				}

				// Frame clears the touch and key afterwards, so each tap or key counts for one
				// frame only.
				Scene.Frame(tutorial);
				Console.WriteLine(screen(tutorial));
			}
		}

		/// <summary>
		/// One line of what the screen shows, each part only when shown.
		/// </summary>
		static string screen(Tutorial tutorial)
		{
			if(!tutorial.gameObject.activeSelf)
				return "tutorial hidden";

			List<string> shown					= new List<string>();
			// Counts only the active overlays, while TaskButtons also returns inactive ones.
			int overlays						= Scene.TaskButtons(tutorial).FindAll(b => b.gameObject.activeSelf).Count;

			if(tutorial.PopupWindow.gameObject.activeSelf)
				shown.Add("popup \"" + tutorial.MessageText.text + "\"");
			if(tutorial.BackgroundImg.gameObject.activeSelf)
				shown.Add("background");
			if(tutorial.Pointer.gameObject.activeSelf)
				shown.Add("pointer " + position(tutorial.Pointer));
			if(tutorial.ClickSpace.gameObject.activeSelf)
				shown.Add("ClickSpace " + position(tutorial.ClickSpace.rect) + " \"" + tutorial.ClickSpace.text.text + "\"");
			if(overlays > 0)
				shown.Add("task overlays: " + overlays);

			// When no part is active, this prints an empty line.
			return string.Join(", ", shown);
		}

		static string position(RectTransform rect)
		{
			// Game buttons step down 120 from the first, so Play, added right after the tutorial,
			// prints as (0, -120).
			return "(" + rect.anchoredPosition.x + ", " + rect.anchoredPosition.y + ")";
		}
	}
}
