using System.Collections.Generic;
using GalriVo.Inverse;
using UnityEngine;
using Xunit;

// The engine stand-in's frame loop is one static state: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
	/// <summary>TaskBasedManager, driven by the frame loop, runs its queued tasks one at a time in order.</summary>
	[Collection("FrameLoop")]
	public class EngineCoreJobTests
	{
		class StepTask : Task
		{
			readonly List<string> log;
			readonly string id;
			public bool Done;
			public StepTask(List<string> log, string id) { this.log = log; this.id = id; }
			public override void Start() => log.Add(id + " start");
			public override void Update() => log.Add(id + " update");
			public override bool IsDone() => Done;
			public override void End() => log.Add(id + " end");
		}

		public EngineCoreJobTests() => FrameLoop.Reset();

		[Fact]
		public void QueuedTasksRunOneAtATimeEachEndedOnTheFrameItIsDone()
		{
			var log = new List<string>();
			var manager = new GameObject("Tasks").AddComponent<TaskBasedManager>();
			StepTask first = new StepTask(log, "A"), second = new StepTask(log, "B");
			manager.AddTask(first);
			manager.AddTask(second);
			FrameLoop.RunFrames(2);
			first.Done = true;
			FrameLoop.RunFrames(2);
			second.Done = true;
			FrameLoop.RunFrame();
			Assert.Equal(new[] { "A start", "A update", "A update", "A end", "B start", "B update", "B end" }, log);
		}
	}
}
