using System;
using System.Collections.Generic;
using System.IO;
using QuadaNia.Tutorial.Example;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine's Input and Screen are static, so no two tests may run at once.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace QuadaNia.Tutorial.Tests
{
	public class TutorialTests
	{
		/// <summary>
		/// Accumulates across every start call within one test.
		/// </summary>
		int										completions;
		// Built before each test, so that its buttons sit on its own canvas.
		Tutorial								scene				= Scene.Build();

		/// <summary>
		/// Always returns the same Tutorial object. A second call initializes it again, and the
		/// tests expect the new lessons to run from startAt.
		/// </summary>
		Tutorial start(int startAt, params Lesson[] lessons)
		{
			scene.Initialize(() => completions++);
			foreach(Lesson l in lessons)
				scene.AddLesson(l);
			scene.StartTutorial(startAt);
			return scene;
		}

		static InformativeLesson informative(string message)
		{
			InformativeLesson lesson			= new InformativeLesson();

			lesson.CreateLesson(message);
			return lesson;
		}

		/// <summary>
		/// The key lasts one frame, because Frame resets it to None.
		/// </summary>
		static void press(Tutorial tutorial, KeyCode key)
		{
			Input.keyDown						= key;
			Scene.Frame(tutorial);
		}

		[Fact]
		public void QueueRunsToItsEndAndCallsTheCallbackOnce()
		{
			InformativeLesson first				= informative("First");
			InformativeLesson second			= informative("Second");
			Tutorial tutorial					= start(0, first, second);

			// After one Enter, the first lesson is passed and the second lesson's message shows.
			press(tutorial, KeyCode.KeypadEnter);
			Assert.Equal("Second", tutorial.MessageText.text);
			Assert.True(tutorial.gameObject.activeSelf);

			press(tutorial, KeyCode.KeypadEnter);
			Assert.True(first.Passed && second.Passed);
			Assert.False(tutorial.gameObject.activeSelf);
			Assert.Equal(1, completions);
		}

		[Fact]
		public void StartTutorialBeginsAtStartAt()
		{
			Tutorial tutorial					= start(1, informative("First"), informative("Second"));

			Assert.Equal("Second", tutorial.MessageText.text);
		}

		[Fact]
		public void InformativeLessonShowsItsMessageAndPassesOnlyWhenTouchZeroEnds()
		{
			InformativeLesson lesson			= informative("Hello");
			Tutorial tutorial					= start(0, lesson, informative("Next"));

			Assert.True(tutorial.PopupWindow.gameObject.activeSelf);
			Assert.Equal("Hello", tutorial.MessageText.text);

			// Space is not an accepted key, and a Began touch is not an accepted phase. Only the
			// Ended touch below passes the lesson.
			press(tutorial, KeyCode.Space);
			Input.touches						= new[]{ new Touch{ phase = TouchPhase.Began } };
			Scene.Frame(tutorial);
			Assert.False(lesson.Passed);

			Input.touches						= new[]{ new Touch{ phase = TouchPhase.Ended } };
			Scene.Frame(tutorial);
			Assert.True(lesson.Passed);
		}

		[Fact]
		public void InteractLessonCoversTheButtonAndClicksItBeforePassing()
		{
			Button play							= Scene.AddButton("Play", "Play");
			InteractLesson2D lesson				= new InteractLesson2D();
			LessonProperties props				= LessonProperties.PointerOnly;
			bool passedAtClick					= true;

			// Play sits at (0, -120). The click space should be at (0 + 5, -120 + 5) = (5, -115),
			// and the pointer at (0, -120 + 80) = (0, -40).
			props.SpaceOffset					= new Vector2(5, 5);
			props.PointerOffset					= new Vector2(0, 80);
			lesson.CreateLesson("Press Play", play, null, props);
			// Records Passed at the moment Play's click runs. The later false shows the button
			// fires before the lesson counts as passed.
			play.onClick.AddListener(() => passedAtClick = lesson.Passed);
			Tutorial tutorial					= start(0, lesson);

			Assert.True(tutorial.ClickSpace.gameObject.activeSelf);
			Assert.Equal(new Vector2(5, -115), tutorial.ClickSpace.rect.anchoredPosition);
			Assert.Equal(new Vector2(0, -40), tutorial.Pointer.anchoredPosition);
			// The click space must be a direct child of the tutorial.
			Assert.Same(tutorial.transform, tutorial.ClickSpace.transform.parent);

			tutorial.ClickSpace.button.onClick.Invoke();
			Assert.False(passedAtClick);
			Assert.True(lesson.Passed);
		}

		[Fact]
		public void TaskLessonPassesOnceEveryOverlayIsClickedThenRemovesThem()
		{
			Button shop							= Scene.AddButton("Shop", "Shop");
			Button bag							= Scene.AddButton("Bag", "Bag");
			TaskLesson2D lesson					= new TaskLesson2D();
			int clicks							= 0;

			shop.onClick.AddListener(() => clicks++);
			bag.onClick.AddListener(() => clicks++);
			lesson.CreateLesson("Tasks", new List<Button>{ shop, bag }, new GameObject("Signal"));
			Tutorial tutorial					= start(0, lesson);
			List<Button> overlays				= Scene.TaskButtons(tutorial);

			Assert.Equal(2, overlays.Count);
			Assert.All(overlays, o => Assert.Equal("Signal(Clone)", o.transform.GetChild(0).gameObject.name));

			// The first overlay fires shop's listener once, and the direct call fires it again.
			// That makes clicks 2, but bag is still unclicked.
			overlays[0].onClick.Invoke();
			shop.onClick.Invoke();
			Assert.Equal(2, clicks);
			Assert.False(lesson.Passed);

			bag.onClick.Invoke();
			Assert.Equal(3, clicks);
			Assert.True(lesson.Passed);
			// Removed overlays are unparented, so TaskButtons no longer finds them.
			Assert.Empty(Scene.TaskButtons(tutorial));

			// Replayed after a reset
			lesson.Reset();
			tutorial.StartTutorial(0);
			Scene.TaskButtons(tutorial).ForEach(o => o.onClick.Invoke());
			Assert.True(lesson.Passed);
		}

		[Fact]
		public void GameCodePassesTheCurrentLessonOrJumpsPastAnIndex()
		{
			Lesson[] lessons					= { informative("A"), informative("B"), informative("C"), informative("D") };
			Tutorial tutorial					= start(0, lessons);

			tutorial.PassCurrentLesson();
			Assert.True(lessons[0].Passed);
			Assert.Equal("B", tutorial.MessageText.text);

			// Jumping to index 2 passes it, leaves index 1 unpassed and shows D.
			tutorial.PassLesson(2);
			Assert.False(lessons[1].Passed);
			Assert.True(lessons[2].Passed);
			Assert.Equal("D", tutorial.MessageText.text);

			// Passing the last lesson does not complete the tutorial at once. The callback runs in
			// the next frame's Update.
			tutorial.PassCurrentLesson();
			Assert.Equal(0, completions);
			Scene.Frame(tutorial);
			Assert.Equal(1, completions);
			Assert.False(tutorial.gameObject.activeSelf);

			// A jump to the last lesson past the current one
			Tutorial jumping					= start(0, informative("A"), informative("B"));

			// Jumping to the last index also completes on the next frame.
			jumping.PassLesson(1);
			Scene.Frame(jumping);
			Assert.Equal(2, completions);
		}

		[Fact]
		public void SkipAllLeavesLessonsUnpassedAndForceCompletePassesThem()
		{
			Lesson skipped						= informative("A");
			Lesson forced						= informative("B");
			Tutorial skipping					= start(0, skipped);

			// Skipping hides the tutorial without passing the lesson. Force-completing marks it
			// passed.
			skipping.SkipAllLesson();
			Assert.False(skipped.Passed);
			Assert.False(skipping.gameObject.activeSelf);

			Tutorial forcing					= start(0, forced);

			forcing.ForceComplateTutorial();
			Assert.True(forced.Passed);
			Assert.False(forcing.gameObject.activeSelf);
			// Counts the callback calls from both runs on the shared tutorial.
			Assert.Equal(2, completions);
		}

		[Fact]
		public void PresetsDecideWhatShows()
		{
			// Columns are the preset, then whether the popup, background and pointer are expected
			// active.
			var cases							= new[]{
				(LessonProperties.Default,		true,	true,	false),
				(LessonProperties.Identity,		false,	true,	false),
				(LessonProperties.PointerOnly,	false,	true,	true),
				(LessonProperties.None,			false,	false,	false),
			};

			foreach((LessonProperties props, bool popup, bool background, bool pointer) in cases)
			{
				InformativeLesson lesson		= new InformativeLesson();

				lesson.CreateLesson("Hi", props);
				Tutorial tutorial				= start(0, lesson);

				Assert.Equal(popup, tutorial.PopupWindow.gameObject.activeSelf);
				Assert.Equal(background, tutorial.BackgroundImg.gameObject.activeSelf);
				Assert.Equal(pointer, tutorial.Pointer.gameObject.activeSelf);
			}
		}

		[Fact]
		public void PopupFunctionsReplaceShowingAndHidingAndOffsetsComeFromTheLesson()
		{
			InformativeLesson lesson			= new InformativeLesson();
			LessonProperties props				= LessonProperties.Default;
			List<string> calls					= new List<string>();

			// With these set, the tutorial calls them in place of toggling the popup, so the popup
			// object stays inactive.
			props.PopupActivateFunction			= () => calls.Add("activate");
			props.PopupDeactivateFunction		= () => calls.Add("deactivate");
			props.PopupOffsetMin				= new Vector2(1, 2);
			props.PopupOffsetMax				= new Vector2(3, 4);
			lesson.CreateLesson("Hi", props);
			Tutorial tutorial					= start(0, lesson);

			Assert.Equal(new Vector2(1, 2), tutorial.PopupWindow.offsetMin);
			Assert.Equal(new Vector2(3, 4), tutorial.PopupWindow.offsetMax);
			Assert.False(tutorial.PopupWindow.gameObject.activeSelf);

			press(tutorial, KeyCode.KeypadEnter);
			// Showing the lesson calls activate, and passing it calls deactivate.
			Assert.Equal(new[]{ "activate", "deactivate" }, calls);
		}

		[Fact]
		public void SubmitButtonReachesOnButtonClick()
		{
			Lesson lesson						= informative("A");
			Tutorial tutorial					= start(0, lesson);

			tutorial.OnButtonClick				= tutorial.PassCurrentLesson;
			// Scene.Build wired this button to tutorial.OnClick, which is expected to reach
			// OnButtonClick.
			tutorial.SubmitBtn.onClick.Invoke();
			Assert.True(lesson.Passed);
		}

		// InteractLesson2D branches

		[Fact]
		public void InteractLessonShowsItsFocusSprite()
		{
			Sprite focus						= new Sprite();
			InteractLesson2D invisible			= new InteractLesson2D();
			InteractLesson2D lesson				= new InteractLesson2D();

			// Has no focus sprite. Clicking the click space passes it so that the next lesson,
			// which has one, is shown.
			invisible.CreateLesson("Press Bag", Scene.AddButton("Bag", "Bag"));
			lesson.CreateLesson("Press Play", Scene.AddButton("Play", "Play"), focus);
			Tutorial tutorial					= start(0, invisible, lesson);

			tutorial.ClickSpace.button.onClick.Invoke();
			Assert.Same(focus, tutorial.ClickSpace.image.sprite);
			Assert.Equal(1, tutorial.ClickSpace.image.color.a);
		}

		[Fact]
		public void InteractLessonInheritsTheButtonsSpriteAndLabel()
		{
			Button play							= Scene.AddButton("Play", "Play");
			InteractLesson2D lesson				= new InteractLesson2D();

			// With inheriting on, the click space should take this sprite and the label from the
			// button's Text child.
			play.GetComponent<Image>().sprite	= new Sprite();
			lesson.CreateLesson("Press Play", play, true);
			Tutorial tutorial					= start(0, lesson);

			Assert.Same(play.GetComponent<Image>().sprite, tutorial.ClickSpace.image.sprite);
			Assert.Equal(1, tutorial.ClickSpace.image.color.a);
			Assert.Equal("Play", tutorial.ClickSpace.text.text);
		}

		[Fact]
		public void InteractLessonInheritingFromAChildlessButtonShowsAnInvisibleClickSpace()
		{
			Button icon							= Scene.AddButton("Icon", "");
			InteractLesson2D lesson				= new InteractLesson2D();
			int clicks							= 0;

			// Unparenting the only child leaves the button with no label. The click space then
			// shows with alpha 0 but still forwards clicks.
			icon.transform.GetChild(0).parent	= null;
			icon.onClick.AddListener(() => clicks++);
			lesson.CreateLesson("Press the icon", icon, true);
			Tutorial tutorial					= start(0, lesson);

			Assert.True(tutorial.ClickSpace.gameObject.activeSelf);
			Assert.Equal(0, tutorial.ClickSpace.image.color.a);

			tutorial.ClickSpace.button.onClick.Invoke();
			Assert.Equal(1, clicks);
			Assert.True(lesson.Passed);
		}

		[Fact]
		public void InteractLessonWithNoButtonLogsAnErrorAndShowsNoClickSpace()
		{
			StringWriter errors					= new StringWriter();
			TextWriter standardError			= Console.Error;
			InteractLesson2D lesson				= new InteractLesson2D();

			lesson.CreateLesson("Press Play", null, false);
			Console.SetError(errors);
			try
			{
				Tutorial tutorial				= start(0, lesson);

				Assert.False(tutorial.ClickSpace.gameObject.activeSelf);
				Assert.Contains("button not assigned", errors.ToString());
			}
			finally
			{
				Console.SetError(standardError);
			}
		}
	}
}
