// Stand-in of the Behave (AngryAnt) runtime: the Tree that runs a behaviour tree built by the game's behaviour libraries.
//
// How a library builds a tree (the stand-in's own way to compose one; the real runtime loads compiled assets):
//   new Tree(frequency, root) with root made of
//     Tree.Sequence(children...)        children in order; one failing fails it, all succeeding succeeds it
//     Tree.Selector(children...)        children in order; one succeeding succeeds it, all failing fails it
//     Tree.PrioritySelector(select, children...)   asks select(tree, ids) which child to try (ids are the child
//                                       indices not yet failed in this pass); a failing child is dropped and the
//                                       next one asked in the same tick; success succeeds, all failing fails
//     Tree.Action(init, tick, reset, stringParameter, floatParameter)
//     Tree.Decorator(init, tick, reset, stringParameter, floatParameter, child)
// Actions and decorators call the agent's callbacks (BehaveResult X(Tree sender), void ResetX(Tree sender)).
// While a callback runs, sender.ActiveStringParameter and ActiveFloatParameter hold that node's parameters.
// - An action calls init on the tick it is entered; if init answers Running, tick is called on each later tree
//   tick until it answers Success or Failure. A missing init goes straight to tick; a missing tick succeeds.
// - A decorator calls init when entered and tick on later ticks (as an action). Success or Failure from it ends the
//   decorator with that result, without its child (a condition). Running ticks the child in the same tick: the
//   child's Running or Failure is the decorator's result; when the child succeeds it starts again on the next tick,
//   so the decorator loops its child for as long as its callback answers Running.
// - reset is called when a node that is running is left before it ends (its parent moved on), never after it ended.
// Tree.Tick ticks the root once; when the root ends, the tree starts over from the root on the next Tick.
using System;
using System.Collections.Generic;

namespace Behave.Runtime
{
	public enum BehaveResult
	{
		Running,
		Success,
		Failure
	}

	public delegate BehaveResult TreeHandler(Tree sender);
	public delegate void TreeResetHandler(Tree sender);
	public delegate int TreePrioritySelector(Tree sender, params int[] ids);

	public class Tree
	{
		readonly Node root;

		public Tree(float frequency, Node root)
		{
			Frequency = frequency;
			this.root = root;
		}

		/// <summary>Ticks per second that the tree is meant to run at.</summary>
		public float Frequency { get; set; }

		public string ActiveStringParameter { get; internal set; }
		public float ActiveFloatParameter { get; internal set; }

		public BehaveResult Tick()
		{
			return root.Run(this);
		}

		public static Node Sequence(params Node[] children) { return new Composite(children, false); }
		public static Node Selector(params Node[] children) { return new Composite(children, true); }
		public static Node PrioritySelector(TreePrioritySelector select, params Node[] children) { return new Priority(select, children); }
		public static Node Action(TreeHandler init, TreeHandler tick, TreeResetHandler reset, string stringParameter, float floatParameter)
		{
			return new Leaf(init, tick, reset, stringParameter, floatParameter, null);
		}
		public static Node Decorator(TreeHandler init, TreeHandler tick, TreeResetHandler reset, string stringParameter, float floatParameter, Node child)
		{
			return new Leaf(init, tick, reset, stringParameter, floatParameter, child);
		}

		/// <summary>A node of a tree; made through Tree's Sequence, Selector, PrioritySelector, Action and Decorator.</summary>
		public abstract class Node
		{
			internal bool running;

			internal BehaveResult Run(Tree tree)
			{
				BehaveResult result = Step(tree);
				running = result == BehaveResult.Running;
				return result;
			}

			protected abstract BehaveResult Step(Tree tree);

			/// <summary>Leaves a running node before it has ended.</summary>
			internal void Interrupt(Tree tree)
			{
				if (!running)
					return;
				running = false;
				OnInterrupt(tree);
			}

			protected abstract void OnInterrupt(Tree tree);
		}

		class Composite : Node
		{
			readonly Node[] children;
			readonly bool selector;
			int current;

			public Composite(Node[] children, bool selector)
			{
				this.children = children;
				this.selector = selector;
			}

			protected override BehaveResult Step(Tree tree)
			{
				if (!running)
					current = 0;
				// A sequence goes on while its children succeed; a selector while they fail.
				BehaveResult goOn = selector ? BehaveResult.Failure : BehaveResult.Success;
				while (current < children.Length)
				{
					BehaveResult result = children[current].Run(tree);
					if (result != goOn)
						return result;
					current++;
				}
				return goOn;
			}

			protected override void OnInterrupt(Tree tree)
			{
				if (current < children.Length)
					children[current].Interrupt(tree);
			}
		}

		class Priority : Node
		{
			readonly TreePrioritySelector select;
			readonly Node[] children;
			readonly List<int> left = new List<int>();
			int current = -1;

			public Priority(TreePrioritySelector select, Node[] children)
			{
				this.select = select;
				this.children = children;
			}

			protected override BehaveResult Step(Tree tree)
			{
				if (!running)
				{
					left.Clear();
					for (int i = 0; i < children.Length; i++)
						left.Add(i);
					current = -1;
				}
				while (true)
				{
					if (current < 0)
					{
						if (left.Count == 0)
							return BehaveResult.Failure;
						current = select != null ? select(tree, left.ToArray()) : left[0];
						if (!left.Contains(current))
							throw new InvalidOperationException("Priority selector chose " + current + ", which is not among its children left");
					}
					BehaveResult result = children[current].Run(tree);
					if (result != BehaveResult.Failure)
					{
						if (result == BehaveResult.Success)
							current = -1;
						return result;
					}
					left.Remove(current);
					current = -1;
				}
			}

			protected override void OnInterrupt(Tree tree)
			{
				if (current >= 0)
					children[current].Interrupt(tree);
			}
		}

		class Leaf : Node
		{
			readonly TreeHandler init, tick;
			readonly TreeResetHandler reset;
			readonly string stringParameter;
			readonly float floatParameter;
			readonly Node child;

			public Leaf(TreeHandler init, TreeHandler tick, TreeResetHandler reset, string stringParameter, float floatParameter, Node child)
			{
				this.init = init;
				this.tick = tick;
				this.reset = reset;
				this.stringParameter = stringParameter;
				this.floatParameter = floatParameter;
				this.child = child;
			}

			BehaveResult Call(Tree tree, TreeHandler handler)
			{
				tree.ActiveStringParameter = stringParameter;
				tree.ActiveFloatParameter = floatParameter;
				return handler(tree);
			}

			protected override BehaveResult Step(Tree tree)
			{
				BehaveResult result;
				if (!running && init != null)
					result = Call(tree, init);
				else
					result = tick != null ? Call(tree, tick) : BehaveResult.Success;
				if (child == null)
					return result;
				if (result != BehaveResult.Running)
				{
					child.Interrupt(tree);
					return result;
				}
				BehaveResult childResult = child.Run(tree);
				// A child that succeeded starts again on the next tick while the decorator goes on.
				return childResult == BehaveResult.Success ? BehaveResult.Running : childResult;
			}

			protected override void OnInterrupt(Tree tree)
			{
				if (child != null)
					child.Interrupt(tree);
				if (reset != null)
				{
					tree.ActiveStringParameter = stringParameter;
					tree.ActiveFloatParameter = floatParameter;
					reset(tree);
				}
			}
		}
	}
}
