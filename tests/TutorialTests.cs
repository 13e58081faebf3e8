using System.Collections.Generic;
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
		[Fact]
		public void QueueRunsToItsEndAndCallsTheCallbackOnce()
		{
			Tutorial tutorial					= Scene.Build();
			int completions						= 0;
			InformativeLesson first				= new InformativeLesson();
			InformativeLesson second			= new InformativeLesson();

			tutorial.Initialize(() => completions++);
			first.CreateLesson("First");
			second.CreateLesson("Second");
			tutorial.AddLesson(first);
			tutorial.AddLesson(second);
			tutorial.StartTutorial();

			Input.keyDown						= KeyCode.KeypadEnter;
			Scene.Frame(tutorial);
			Assert.Equal("Second", tutorial.MessageText.text);
			Assert.True(tutorial.gameObject.activeSelf);

			Input.keyDown						= KeyCode.KeypadEnter;
			Scene.Frame(tutorial);
			Assert.True(first.Passed && second.Passed);
			Assert.False(tutorial.gameObject.activeSelf);
			Assert.Equal(1, completions);
		}
	}
}
