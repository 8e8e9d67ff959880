/*
 * Defines the object model that XmlSerializer fills from a quest XML document whose root element
 * is `quest`. Polymorphic arrays carry one XmlElement attribute per tag, so the element name picks
 * the subclass that gets built. Three families are turned into runtime objects: NodeDrawable
 * subclasses become QuestDrawable through Create(quest, sheet), NodeOption subclasses become
 * QuestOptionNode through Create(quest), and Step subclasses register themselves with a Quest
 * through Create. Many node types also have copy constructors and Clone overrides that chain to
 * the base copy first. The *Info classes are display versions of step actions, built from them by
 * static Convert methods.
 */
using System;
using System.Xml;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.ComponentModel;

/// <summary>
/// Root of a deserialized quest. The npc and title attributes sit beside the completion
/// requirements, the ordered steps and two marker elements.
/// </summary>
[Serializable]
[XmlRoot("quest")]
public class QuestXml
{
	[XmlAttribute]
	public string npc;
	/// <summary>
	/// Every `complete` child of the root becomes one Complete, which is the same type that options
	/// use as an action node.
	/// </summary>
	[XmlElement("complete")]
	public Complete[] completes;
	[XmlAttribute]
	public string title;
	/// <summary>
	/// The tag decides the step type. A plain `step` builds through quest.CreateStep, and each
	/// specialised tag routes to its own static factory in Create. Document order is kept in the
	/// array.
	/// </summary>
	[XmlElement("step",typeof(Step))]
	[XmlElement("consumestep", typeof(ConsumeStep))]
	[XmlElement("collectstep", typeof(CollectStep))]
	[XmlElement("killstep", typeof(KillStep))]
	[XmlElement("removestep", typeof(RemoveStep))]
	[XmlElement("craftstep", typeof(CraftStep))]
	public Step[] steps;
	/// <summary>
	/// Node holds no data, so only the element's presence matters: `&lt;daily/&gt;` gives a
	/// non-null Node and absence leaves null. The same pattern is used by nojournal, inverse,
	/// ignore, reset, persist and intro.
	/// </summary>
	[XmlElement]
	public Node daily;

	[XmlElement]
	public Node nojournal;

	/// <summary>
	/// Base of every node. It carries no state, so Clone only has to create a fresh instance.
	/// Subclasses override Clone to copy their own fields.
	/// </summary>
	[Serializable]
	public class Node
	{

		public virtual Node Clone ()
		{
			return new Node ();
		}
	}
	/// <summary>
	/// Base for nodes that can be drawn. Subclasses choose their runtime drawable by overriding
	/// Create.
	/// </summary>
	[Serializable]
	public class NodeDrawable : Node
	{
		public override Node Clone ()
		{
			return new NodeDrawable ();
		}

		/// <summary>
		/// Throws unless a subclass overrides it. Transform, Info, StepDrawable and RewardDrawable
		/// inherit this version, so they must never be asked to create a drawable directly.
		/// </summary>
		public virtual QuestDrawable Create (Quest quest,SheetTitle sheet = SheetTitle.UI)
		{
			throw new Exception ("Create unsupported");
		}
	}
	/// <summary>
	/// Base for option actions. Each subclass maps to one QuestOptionNode type through Create.
	/// </summary>
	[Serializable]
	public class NodeOption : Node
	{
		/// <summary>
		/// Marker child read by presence only. The copy constructor clones it only when it is
		/// present, so a null value stays null.
		/// </summary>
		[XmlElement]
		public Node inverse;

		
		public NodeOption ()
		{
		}

		public NodeOption (NodeOption node)
		{
			if (node.inverse != null)
			{
				inverse = node.inverse.Clone();
			}
		}

		public override Node Clone ()
		{
			return new NodeOption (this);
		}

		/// <summary>
		/// Throws unless overridden. Action, Movement and Reference keep this version, so only
		/// their concrete subclasses can be created.
		/// </summary>
		public virtual QuestOptionNode Create (Quest quest)
		{
			throw new Exception ("Create unsupported");
		}
	}
	[Serializable]
	public class Dialog : Node
	{
		/// <summary>
		/// The element's inner text becomes the dialog body.
		/// </summary>
		[XmlText()]
		public string text;
		/// <summary>
		/// XmlSerializer leaves an attribute out when its value equals DefaultValue, and on read
		/// the field initializer supplies the value. The two must stay equal, or a round trip
		/// changes "N" to something else. The same rule applies to every DefaultValue in this file.
		/// </summary>
		[XmlAttribute]
		[DefaultValue("N")]
		public string lang = "N";
	}

	[Serializable]
	public class DialogOptions : Dialog
	{
		/// <summary>
		/// Optional option blocks, each a StepOptions holding options and info. They are attached
		/// to the dialog as `append` or `replace` children.
		/// </summary>
		[XmlElement]
		public Append append;
		[XmlElement]
		public Replace replace;
	}

	[Serializable]
	public class Intro : DialogOptions
	{
	}

	[Serializable]
	public class Desc : DialogOptions
	{
		
		/// <summary>
		/// Marker read by presence only, because Node carries no data.
		/// </summary>
		[XmlElement("intro")]
		public Node intro;
	}

	[Serializable]
	public class Finish : DialogOptions
	{
	}
	/// <summary>
	/// Animation settings for a Transform. from and to are the end poses, and start, wait and speed
	/// are plain numbers passed through unchanged.
	/// </summary>
	[Serializable]
	public class Lerp
	{
		[XmlAttribute]
		[DefaultValue(0.0f)]
		public float start = 0.0f;
		[XmlAttribute]
		[DefaultValue(0.0f)]
		public float wait = 0.0f;
		[XmlAttribute]
		[DefaultValue(1.0f)]
		public float speed = 1.0f;
		[XmlAttribute]
		[DefaultValue(true)]
		public bool loop = true;
		[XmlAttribute]
		[DefaultValue(true)]
		public bool reverse = true;
		[XmlElement]
		public Transform from;
		[XmlElement]
		public Transform to;

		public Lerp()
		{
		}

		/// <summary>
		/// Both from and to must be non-null, since they are cloned without a check. Clone on a
		/// Transform keeps the runtime type, so the `as Transform` cast always succeeds.
		/// </summary>
		public Lerp(Lerp lerp)
		{
			loop = lerp.loop;
			reverse = lerp.reverse;
			speed = lerp.speed;
			start = lerp.start;
			wait = lerp.wait;
			from = (lerp.from.Clone() as Transform);
			to = (lerp.to.Clone() as Transform);
		}

		public Lerp Clone ()
		{
			return new Lerp (this);
		}
	}
	/// <summary>
	/// Coordinates that default to zero. Clone builds a new instance through the three-value
	/// constructor.
	/// </summary>
	[Serializable]
	public class Position
	{
		[XmlAttribute]
		[DefaultValue(0)]
		public float x = 0;
		[XmlAttribute]
		[DefaultValue(0)]
		public float y = 0;
		[XmlAttribute]
		[DefaultValue(0)]
		public float z = 0;

		public Position ()
		{
		}

		public Position (float x,float y,float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public Position Clone ()
		{
			return new Position (x, y, z);
		}
	}
	[Serializable]
	public class Rotation
	{
		[XmlAttribute]
		[DefaultValue(0)]
		public float angle = 0;

		public Rotation ()
		{
		}

		public Rotation (float angle)
		{
			this.angle = angle;
		}

		public Rotation Clone ()
		{
			return new Rotation (angle);
		}
	}
	/// <summary>
	/// Defaults to 1 on both axes, so a missing `scale` element and an empty one both mean
	/// unscaled.
	/// </summary>
	[Serializable]
	public class Scale
	{
		[XmlAttribute]
		[DefaultValue(1)]
		public float x = 1;
		[XmlAttribute]
		[DefaultValue(1)]
		public float y = 1;

		public Scale ()
		{
		}

		public Scale (float x, float y)
		{
			this.x = x;
			this.y = y;
		}
		public Scale Clone ()
		{
			return new Scale (x, y);
		}
	}
	/// <summary>
	/// Base for positioned drawables. location defaults to "Quest". Position, rotation, scale, lerp
	/// and persist are all optional children.
	/// </summary>
	[Serializable]
	public class Transform : NodeDrawable
	{
		[XmlAttribute]
		[DefaultValue("Quest")]
		public string location = "Quest";
		[XmlElement]
		public Position position;
		[XmlElement]
		public Rotation rotation;
		[XmlElement]
		public Scale scale;
		[XmlElement]
		public Lerp lerp;

		[XmlElement]
		public Node persist;

		public Transform ()
		{
		}

		/// <summary>
		/// location must be non-null because string.Copy throws on null. Each optional part is
		/// cloned only when present, and persist goes through the virtual Clone so its runtime type
		/// is kept.
		/// </summary>
		public Transform (Transform trans)
		{
			location = string.Copy(trans.location);
			if (trans.position != null)
			{
				position = trans.position.Clone();
			}

			if (trans.rotation != null)
			{
				rotation = trans.rotation.Clone();
			}
			if (trans.scale != null)
			{
				scale = trans.scale.Clone();
			}
			if (trans.lerp != null)
			{
				lerp = trans.lerp.Clone();
			}
			if (trans.persist != null)
			{
				persist = trans.persist.Clone();
			}
		}

		public override Node Clone ()
		{
			return new Transform (this);
		}
	}
	/// <summary>
	/// Either a named colour or RGBA components. A non-empty name wins in both ToColor and
	/// ToString. Every component defaults to 1, which is opaque white.
	/// </summary>
	[Serializable]
	public class Color
	{
		[XmlAttribute]
		[DefaultValue(null)]
		public string name;
		[XmlAttribute]
		[DefaultValue(1)]
		public float r = 1;
		[XmlAttribute]
		[DefaultValue(1)]
		public float g = 1;
		[XmlAttribute]
		[DefaultValue(1)]
		public float b = 1;
		[XmlAttribute]
		[DefaultValue(1)]
		public float a = 1;

		public Color ()
		{
		}

		/// <summary>
		/// An empty name is not copied and becomes null. ToColor and ToString treat null and empty
		/// alike, so the copy behaves the same as the source.
		/// </summary>
		public Color (Color color)
		{
			if (!string.IsNullOrEmpty(color.name))
			{
				name = string.Copy(color.name);
			}
			r = color.r;
			g = color.g;
			b = color.b;
			a = color.a;
		}

		public Color (float r,float g,float b,float a)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public Color (string name)
		{
			this.name = name;
		}

		/// <summary>
		/// A non-empty name goes through Helper.ParseColor and the components are ignored.
		/// Otherwise the four floats build the Unity colour directly.
		/// </summary>
		public UnityEngine.Color ToColor ()
		{
			if (!string.IsNullOrEmpty(name))
			{
				return Helper.ParseColor(name);
			}
			return new UnityEngine.Color(r,g,b,a);
		}


		public Color Clone ()
		{
			return new Color (this);
		}

		/// <summary>
		/// Example: with no name and r=1, g=0, b=0, a=1, this returns "R: 1  G: 0  B: 0  A: 1",
		/// with two spaces between the parts.
		/// </summary>
		public override string ToString ()
		{
			if (!string.IsNullOrEmpty(name))
			{
				return name;
			}
			return string.Format ("R: {0}  G: {1}  B: {2}  A: {3}", r.ToString (), g.ToString (), b.ToString (), a.ToString ());
		}
	}
	/// <summary>
	/// A sprite drawn from an atlas, which defaults to "GUI", placed by pivot, which defaults to
	/// "Center".
	/// </summary>
	[Serializable]
	public class Image : Transform
	{
		[XmlAttribute]
		public string sprite;
		[XmlAttribute]
		[DefaultValue("GUI")]
		public string atlas = "GUI";
		[XmlAttribute]
		[DefaultValue("Center")]
		public string pivot = "Center";

		/// <summary>
		/// Defaults to opaque white, because every Color component starts at 1.
		/// </summary>
		[XmlElement]
		public Color color = new Color();

		public Image ()
		{
		}

		/// <summary>
		/// The base Transform copy runs first. sprite has no default, so it must be set before
		/// copying, since string.Copy rejects null. The same holds for atlas and pivot.
		/// </summary>
		public Image (Image image) : base(image)
		{
			atlas = string.Copy(image.atlas);
			sprite = string.Copy(image.sprite);
			pivot = string.Copy(image.pivot);
			color = image.color.Clone();
		}
		public override Node Clone ()
		{
			return new Image (this);
		}

		/// <summary>
		/// Ignores both quest and sheet; the QuestImage is built from this node alone.
		/// </summary>
		public override QuestDrawable Create (Quest quest, SheetTitle sheet = SheetTitle.UI)
		{
			return new QuestImage(this);
		}
	
	}
	/// <summary>
	/// A text drawable whose element text is the string. The lang attribute defaults to "N" and the
	/// pivot to "TopLeft".
	/// </summary>
	[Serializable]
	public class Label : Transform
	{
		[XmlText()]
		public string text;
		[XmlAttribute]
		[DefaultValue("N")]
		public string lang = "N";
		[XmlAttribute]
		[DefaultValue("TopLeft")]
		public string pivot = "TopLeft";

		public Label ()
		{
		}

		/// <summary>
		/// text may be null and stays null. lang and pivot must be non-null because they go through
		/// string.Copy.
		/// </summary>
		public Label (Label label) : base (label)
		{
			text = label.text != null ? string.Copy(label.text) : null;
			lang = string.Copy(label.lang);
			pivot = string.Copy(label.pivot);
		}
		
		public override Node Clone ()
		{
			return new Label (this);
		}

		/// <summary>
		/// Unlike Image, this passes the sheet on to the runtime label.
		/// </summary>
		public override QuestDrawable Create (Quest quest, SheetTitle sheet = SheetTitle.UI)
		{
			return new QuestLabel(this,sheet);
		}
	}
	/// <summary>
	/// An item icon identified by name and data, with a count that defaults to 1 and a tint colour.
	/// </summary>
	[Serializable]
	public class Item : Transform
	{
		[XmlAttribute]
		public string name;

		[XmlAttribute]
		[DefaultValue(0)]
		public int data = 0;

		[XmlAttribute]
		[DefaultValue(1)]
		public int count = 1;

		[XmlElement]
		public Color color = new Color();


		public Item ()
		{
		}

		/// <summary>
		/// An empty or null name is left null in the copy. The other fields and the Transform parts
		/// are copied in full.
		/// </summary>
		public Item (Item item) : base(item)
		{
			if (!string.IsNullOrEmpty (item.name))
			{
				name = string.Copy (item.name);
			}
			data = item.data;
			count = item.count;
			color = item.color.Clone ();
		}

		public override Node Clone ()
		{
			return new Item (this);
		}

		public override QuestDrawable Create (Quest quest, SheetTitle sheet = SheetTitle.UI)
		{
			return new QuestItem (this);
		}
	}

	/// <summary>
	/// Shows a recipe by name. The type attribute defaults to "Table".
	/// </summary>
	[Serializable]
	public class Recipe : Transform
	{
		[XmlAttribute]
		public string name;

		[XmlAttribute]
		[DefaultValue("Table")]
		public string type = "Table";

		public Recipe ()
		{
		}

		public Recipe (Recipe recipe) : base(recipe)
		{
			name = string.Copy(recipe.name);
			type = string.Copy(recipe.type);
		}

		/// <summary>
		/// Sets only name and type. The Transform parts keep their defaults: location "Quest" and
		/// no position, rotation, scale, lerp or persist.
		/// </summary>
		public Recipe (string name,string type)
		{
			this.name = name;
			this.type = type;
		}

		public override Node Clone ()
		{
			return new Recipe (this);
		}

		public override QuestDrawable Create (Quest quest, SheetTitle sheet = SheetTitle.UI)
		{
			return new QuestRecipe(this);
		}

		
	}
	/// <summary>
	/// A screen fade drawable. start, delay and reverse are floats that default to 0, and they are
	/// handed to QuestFade as they are.
	/// </summary>
	[Serializable]
	public class Fade : NodeDrawable
	{
		
		[XmlAttribute]
		[DefaultValue(0)]
		public float start = 0;
		
		[XmlAttribute]
		[DefaultValue(0)]
		public float delay = 0;
		
		[XmlAttribute]
		[DefaultValue(0)]
		public float reverse = 0;
		
		/// <summary>
		/// Defaults to opaque black, which is (0,0,0,1), unlike the white default used by Image and
		/// Item.
		/// </summary>
		[XmlElement]
		public Color color = new Color(0,0,0,1);

		public Fade ()
		{
		}

		public Fade (Fade fade)
		{
			start = fade.start;
			delay = fade.delay;
			reverse = fade.reverse;
			color = fade.color.Clone();
		}

		public override Node Clone ()
		{
			return new Fade (this);
		}

		public override QuestDrawable Create (Quest quest, SheetTitle sheet = SheetTitle.UI)
		{
			return new QuestFade(this);
		}
	}
	/// <summary>
	/// Base for actions that can carry `ignore` and `reset` markers on top of NodeOption's
	/// `inverse`.
	/// </summary>
	[Serializable]
	public class Action : NodeOption
	{
		[XmlElement]
		public Node ignore;

		[XmlElement]
		public Node reset;

		public Action ()
		{
		}

		/// <summary>
		/// The base copy clones inverse first, then each marker present here is cloned on its own.
		/// </summary>
		public Action (Action action) : base(action)
		{
			if (action.ignore != null)
			{
				ignore = action.ignore.Clone();
			}
			if (action.reset != null)
			{
				reset = action.reset.Clone();
			}
		}

		public override Node Clone ()
		{
			return new Action (this);
		}
	}
	/// <summary>
	/// Item requirement: item name, data value and count, with count defaulting to 1. Remove,
	/// Reward, Place and Consume extend it and reuse these fields.
	/// </summary>
	[Serializable]
	public class Collect : Action
	{
		
		[XmlAttribute]
		[DefaultValue(null)]
		public string item;
		
		[XmlAttribute]
		[DefaultValue(0)]
		public int data = 0;
		
		[XmlAttribute]
		[DefaultValue(1)]
		public int count = 1;

		public Collect ()
		{
		}

		/// <summary>
		/// An empty item string is stored as null in the copy.
		/// </summary>
		public Collect (Collect collect) : base(collect)
		{
			if (!string.IsNullOrEmpty(collect.item))
			{
				item = string.Copy(collect.item);
			}
			data = collect.data;
			count = collect.count;
		}

		public Collect (string item,int data,int count)
		{
			this.item = item;
			this.data = data;
			this.count = count;
		}

		public override Node Clone ()
		{
			return new Collect (this);
		}

		public override QuestOptionNode Create (Quest quest)
		{
			return new QuestCollect (this,quest);
		}
	}
	/// <summary>
	/// Carries the same fields as Collect. Only the runtime node it creates differs.
	/// </summary>
	[Serializable]
	public class Remove : Collect
	{
		
		public Remove ()
		{
		}

		public Remove (Remove remove) : base(remove)
		{
		}

		public override Node Clone ()
		{
			return new Remove (this);
		}

		public override QuestOptionNode Create (Quest quest)
		{
			return new QuestRemove (this, quest);
		}
	}

	/// <summary>
	/// Reward entry with optional experience and recipe on top of the Collect item fields. The type
	/// attribute defaults to "Table".
	/// </summary>
	[Serializable]
	public class Reward : Collect
	{
		[XmlAttribute]
		[DefaultValue(0)]
		public int exp = 0;
		
		[XmlAttribute]
		[DefaultValue(null)]
		public string recipe;

		[XmlAttribute]
		[DefaultValue("Table")]
		public string type = "Table";

		public Reward ()
		{
		}

		/// <summary>
		/// type is kept only when a recipe is named. Example: a source with recipe null and type
		/// "Table" yields a copy with type null, while recipe "X" with type "Table" copies both.
		/// </summary>
		public Reward (Reward reward) : base (reward)
		{
			exp = reward.exp;
			
			if (!string.IsNullOrEmpty(reward.recipe))
			{
				recipe = string.Copy(reward.recipe);
				type = string.Copy(reward.type);
			}
			else
			{
				type = null;
			}
		}
		
		public override Node Clone ()
		{
			return new Reward (this);
		}

		/// <summary>
		/// Goes through the static QuestReward.Create rather than a constructor, so the concrete
		/// runtime node is chosen there.
		/// </summary>
		public override QuestOptionNode Create (Quest quest)
		{
			return QuestReward.Create (this, quest);
		}
	}
	
	/// <summary>
	/// Kill requirement: the enemy name and a count that defaults to 1.
	/// </summary>
	[Serializable]
	public class Kill : Action
	{
		[XmlAttribute]
		public string enemy;
		
		[XmlAttribute]
		[DefaultValue(1)]
		public int count = 1;

		public Kill ()
		{
		}

		public Kill (Kill kill) : base(kill)
		{
			if (!string.IsNullOrEmpty(kill.enemy))
			{
				enemy = string.Copy(kill.enemy);
			}
			count = kill.count;
		}

		public override Node Clone ()
		{
			return new Kill (this);
		}

		public override QuestOptionNode Create (Quest quest)
		{
			return new QuestKill (this, quest);
		}
	}
	
	[Serializable]
	public class Place : Collect
	{
		public Place ()
		{
		}


		public override QuestOptionNode Create (Quest quest)
		{
			return new QuestPlace (this, quest);
		}
	}
	
	/// <summary>
	/// The type attribute defaults to "Any".
	/// </summary>
	[Serializable]
	public class BreakBlock : Action
	{
		[XmlAttribute]
		[DefaultValue("Any")]
		public string type = "Any";

		public BreakBlock ()
		{
		}

		public override QuestOptionNode Create (Quest quest)
		{
			return new QuestBreakBlock (this, quest);
		}
	}
	
	/// <summary>
	/// secs has no DefaultValue, so it is always written and reads as 0 when the attribute is
	/// missing.
	/// </summary>
	[Serializable]
	public class Delay : Action
	{
		[XmlAttribute]
		public float secs;

		public Delay ()
		{
		}

		public override QuestOptionNode Create (Quest quest)
		{
			return new QuestDelay (this, quest);
		}
	}
	
	[Serializable]
	public class Speak : Action
	{
		[XmlAttribute]
		public string npc;

		public Speak ()
		{
		}

		public override QuestOptionNode Create (Quest quest)
		{
			return new QuestSpeak (this, quest);
		}
	}
	
	/// <summary>
	/// A Collect with a target that defaults to "Player".
	/// </summary>
	[Serializable]
	public class Consume : Collect
	{
		[XmlAttribute]
		[DefaultValue("Player")]
		public string target = "Player";

		public Consume ()
		{
		}
		public override QuestOptionNode Create (Quest quest)
		{
			return new QuestConsume (this, quest);
		}
	}

	/// <summary>
	/// Holds only NodeOption's inverse marker, and its Create ignores the quest.
	/// </summary>
	[Serializable]
	public class ClearMobs : NodeOption
	{
		public ClearMobs ()
		{

		}

		public override QuestOptionNode Create (Quest quest)
		{
			return new QuestClearMobs ();
		}
	}

	/// <summary>
	/// The value attribute defaults to true, so a bare `&lt;spawnmobs/&gt;` means true.
	/// </summary>
	[Serializable]
	public class SpawnMobs : NodeOption
	{


		[XmlAttribute]
		[DefaultValue(true)]
		public bool value = true;

		public SpawnMobs ()
		{


		}
		
		public override QuestOptionNode Create (Quest quest)
		{
			return new QuestSpawnMobs (this);
		}
	}

	[Serializable]
	public class ExistMobs : NodeOption
	{

		[XmlAttribute]
		[DefaultValue(null)]
		public string name;

		public ExistMobs ()
		{

		}
		
		public override QuestOptionNode Create (Quest quest)
		{
			return new QuestExistMobs (this);
		}
	}

	[Serializable]
	public class Death : NodeOption
	{
		public Death ()
		{

		}

		public override QuestOptionNode Create (Quest quest)
		{
			return new QuestDeath ();
		}
	}
	
	/// <summary>
	/// mob names what to spawn, and distance defaults to 2.
	/// </summary>
	[Serializable]
	public class Spawn : NodeOption
	{
		[XmlAttribute]
		public string mob;
		
		[XmlAttribute]
		[DefaultValue(2.0f)]
		public float distance = 2.0f;
		
		public Spawn ()
		{
		}


		public override QuestOptionNode Create (Quest quest)
		{
			return new QuestSpawn (this);
		}
	}

	/// <summary>
	/// Shared base for Look and Walk. The direction attribute defaults to "Any". It keeps the
	/// throwing Create, so only its subclasses produce nodes.
	/// </summary>
	[Serializable]
	public class Movement : Action
	{
		[XmlAttribute]
		[DefaultValue("Any")]
		public string direction = "Any";

		public Movement ()
		{
		}
	}

	[Serializable]
	public class Look : Movement
	{
		public Look ()
		{
		}

		public override QuestOptionNode Create (Quest quest)
		{
			return new QuestLook (this, quest);
		}
	}

	[Serializable]
	public class Walk : Movement
	{
		public Walk ()
		{
		}

		public override QuestOptionNode Create (Quest quest)
		{
			return new QuestWalk (this, quest);
		}
	}

	[Serializable]
	public class Jump : Action
	{
		public Jump ()
		{
		}

		public override QuestOptionNode Create (Quest quest)
		{
			return new QuestJump (this, quest);
		}
	}

	[Serializable]
	public class Mount : Action
	{
		[XmlAttribute]
		[DefaultValue("Any")]
		public string type = "Any";

		public Mount ()
		{

		}
	
		public override QuestOptionNode Create (Quest quest)
		{
			return new QuestMount (this, quest);
		}

	}

	[Serializable]
	public class DisableMovement : NodeOption
	{


		public DisableMovement ()
		{
		}

		public override QuestOptionNode Create (Quest quest)
		{
			return new QuestDisableMovement ();
		}

	}

	/// <summary>
	/// min and max both default to 1 and are passed unchanged to QuestStore.
	/// </summary>
	[Serializable]
	public class Store : NodeOption
	{
		[XmlAttribute]
		[DefaultValue(1.0f)]
		public float min = 1.0f;
		
		[XmlAttribute]
		[DefaultValue(1.0f)]
		public float max = 1.0f;

		public Store ()
		{

		}
		
		public override QuestOptionNode Create (Quest quest)
		{
			return new QuestStore (this);
		}
	}

	/// <summary>
	/// Adds an id to Action. Click and Window provide the Create overrides.
	/// </summary>
	[Serializable]
	public class Reference : Action
	{
		[XmlAttribute]
		public string id;
	}

	[Serializable]
	public class Click : Reference
	{
		public Click ()
		{
		}
		public override QuestOptionNode Create (Quest quest)
		{
			return new QuestClick (this, quest);
		}
	}

	[Serializable]
	public class Window : Reference
	{
		
		public Window ()
		{
		}		
		
		public override QuestOptionNode Create (Quest quest)
		{
			return new QuestWindow (this, quest);
		}
	}

	/// <summary>
	/// Completion requirement used at the quest root and inside options. It carries quest, level,
	/// item, data, step and count. count defaults to 1 and data to 0.
	/// </summary>
	[Serializable]
	public class Complete : Action
	{
		[XmlAttribute]
		public string quest;
		
		[XmlAttribute]
		public int level;
		
		[XmlAttribute]
		public string item;
		
		[XmlAttribute]
		[DefaultValue(0)]
		public int data = 0;
		
		/// <summary>
		/// Defaults to "#end", so the attribute is written only when another step id is given.
		/// </summary>
		[XmlAttribute]
		[DefaultValue("#end")]
		public string step = "#end";
		
		[XmlAttribute]
		[DefaultValue(1)]
		public int count = 1;
		
		public Complete ()
		{
		}

		/// <summary>
		/// Inside this method the parameter quest hides the string field quest. The field reaches
		/// the factory through the node passed as this.
		/// </summary>
		public override QuestOptionNode Create (Quest quest)
		{
			return QuestComplete.Create (this, quest);
		}
	}

	[Serializable]
	public class Pet : Action
	{
		[XmlAttribute]
		public string name;
		
		[XmlAttribute]
		public int level;
		
		public Pet ()
		{
		}


		public override QuestOptionNode Create (Quest quest)
		{
			return new QuestPetLevel (this, quest);
		}
	}
	
	/// <summary>
	/// Names a quest by string. Create passes only this node, and the quest parameter hides the
	/// field of the same name.
	/// </summary>
	[Serializable]
	public class Start : Action
	{
		[XmlAttribute]
		public string quest;

		public Start ()
		{
		}
		
		public override QuestOptionNode Create (Quest quest)
		{
			return new QuestStart (this);
		}
	}

	/// <summary>
	/// Craft requirement: recipe name, station type (default "Table") and count (default 1).
	/// </summary>
	[Serializable]
	public class Craft : Action
	{
		[XmlAttribute]
		public string name;
		
		[XmlAttribute]
		[DefaultValue("Table")]
		public string type = "Table";
		
		[XmlAttribute]
		[DefaultValue(1)]
		public int count = 1;
		
		public Craft ()
		{
		}
		
		public override QuestOptionNode Create (Quest quest)
		{
			return new QuestCraft (this, quest);
		}
	}
	
	[Serializable]
	public class Journal : NodeOption
	{

		public Journal ()
		{
		}
		
		public override QuestOptionNode Create (Quest quest)
		{
			return new QuestJournal (quest);
		}
	}
	
	[Serializable]
	public class Close : NodeOption
	{
		public Close ()
		{
		}
		
		public override QuestOptionNode Create (Quest quest)
		{
			return new QuestClose ();
		}
	}

	[Serializable]
	public class Attention : NodeOption
	{
		public Attention ()
		{
		}
		
		public override QuestOptionNode Create (Quest quest)
		{
			return new QuestAttention ();
		}
	}
	
	/// <summary>
	/// The element's text becomes the notification string.
	/// </summary>
	[Serializable]
	public class Notify : NodeOption
	{

		[XmlText()]
		public string text;

		public Notify ()
		{
		}
		
		public override QuestOptionNode Create (Quest quest)
		{
			return new QuestNotify (this);
		}
	}

	/// <summary>
	/// obj and call are strings passed as they are to QuestFunction.
	/// </summary>
	[Serializable]
	public class Function : NodeOption
	{
		[XmlAttribute]
		public string obj;
		
		[XmlAttribute]
		public string call;
		
		public Function ()
		{
		}
		
		public override QuestOptionNode Create (Quest quest)
		{
			return new QuestFunction (this);
		}


	}
	
	[Serializable]
	public class Teleport : NodeOption
	{

		public Teleport ()
		{
		}
		
		public override QuestOptionNode Create (Quest quest)
		{
			return new QuestTeleport ();
		}
	}
	
	/// <summary>
	/// One dialog choice. It carries text, the to/auto/fail targets and the start and end times,
	/// which default to 0, plus check, which defaults to 0.1. The nodes array holds its actions.
	/// </summary>
	[Serializable]
	public class Option
	{
		[XmlAttribute]
		public string text;
		[XmlAttribute]
		public string to;
		[XmlAttribute]
		public string auto;
		[XmlAttribute]
		public string fail;
		[XmlAttribute]
		[DefaultValue(0.0f)]
		public float start = 0.0f;
		
		[XmlAttribute]
		[DefaultValue(0.0f)]
		public float end = 0.0f;

		[XmlAttribute]
		[DefaultValue(0.1f)]
		public float check = 0.1f;

		/// <summary>
		/// Each tag maps to exactly one NodeOption subclass, and document order is kept. A tag not
		/// listed here cannot appear in nodes.
		/// </summary>
		[XmlElement("clearmobs",typeof(ClearMobs))]
		[XmlElement("teleport",typeof(Teleport))]
		[XmlElement("start",typeof(Start))]
		[XmlElement("complete",typeof(Complete))]
		[XmlElement("function",typeof(Function))]
		[XmlElement("pet",typeof(Pet))]
		[XmlElement("mount",typeof(Mount))]
		[XmlElement("speak",typeof(Speak))]
		[XmlElement("delay",typeof(Delay))]
		[XmlElement("craft",typeof(Craft))]
		[XmlElement("spawnmobs",typeof(SpawnMobs))]
		[XmlElement("existmobs",typeof(ExistMobs))]
		[XmlElement("spawn",typeof(Spawn))]
		[XmlElement("window",typeof(Window))]
		[XmlElement("click",typeof(Click))]
		[XmlElement("breakblock",typeof(BreakBlock))]
		[XmlElement("jump",typeof(Jump))]
		[XmlElement("walk",typeof(Walk))]
		[XmlElement("death",typeof(Death))]
		[XmlElement("look",typeof(Look))]
		[XmlElement("reward",typeof(Reward))]
		[XmlElement("notify",typeof(Notify))]
		[XmlElement("journal",typeof(Journal))]
		[XmlElement("disablemove",typeof(DisableMovement))]
		[XmlElement("close",typeof(Close))]
		[XmlElement("attention",typeof(Attention))]
		[XmlElement("store",typeof(Store))]
		[XmlElement("place",typeof(Place))]
		[XmlElement("kill",typeof(Kill))]
		[XmlElement("remove",typeof(Remove))]
		[XmlElement("collect",typeof(Collect))]
		public NodeOption[] nodes;
	}
	/// <summary>
	/// A layout row inside a step. It inherits the drawables list, and the align attribute defaults
	/// to "Left". Create passes the sheet through.
	/// </summary>
	[Serializable]
	public class Row : StepDrawable
	{
		[XmlAttribute]
		[DefaultValue("Left")]
		public string align = "Left";

		public override QuestDrawable Create (Quest quest, SheetTitle sheet = SheetTitle.UI)
		{
			return new QuestDrawableRow(this,sheet);
		}
	}
	/// <summary>
	/// A group of rewards in which a `row` nests another group. Only Reward and RewardDrawable can
	/// appear, because only those two tags are mapped.
	/// </summary>
	[Serializable]
	public class RewardDrawable : NodeDrawable
	{
		[XmlElement("row",typeof(RewardDrawable))]
		[XmlElement("reward",typeof(Reward))]
		public Node[] nodes;

		public RewardDrawable ()
		{
		}

		/// <summary>
		/// Shares the source's nodes array rather than copying it, so changes to elements show in
		/// both instances.
		/// </summary>
		public RewardDrawable (RewardDrawable reward)
		{
			nodes = reward.nodes;
		}

		/// <summary>
		/// Walks depth-first in document order and flattens nested rows. Example: [A, row[B, C], D]
		/// returns [A, B, C, D]. nodes must be non-null, and an empty array gives an empty list.
		/// </summary>
		public List<Reward> FindRewards ()
		{
			List<Reward> rewards = new List<Reward> ();
			foreach (Node node in nodes)
			{
				if (node is Reward)
				{
					rewards.Add (node as Reward);
				}
				else if (node is RewardDrawable)
				{
					rewards.AddRange ((node as RewardDrawable).FindRewards ());
				}
			}
			return rewards;
		}

		public override Node Clone ()
		{
			return new RewardDrawable (this);
		}
	}
	/// <summary>
	/// The `rewards` drawable. location defaults to "Quest" and type to "Award". Create builds a
	/// QuestRewardDisplay, while the base RewardDrawable has no Create of its own.
	/// </summary>
	[Serializable]
	public class RewardDisplay : RewardDrawable
	{
		
		[XmlAttribute]
		[DefaultValue("Quest")]
		public string location = "Quest";		

		[XmlAttribute]
		[DefaultValue("Award")]
		public string type = "Award";

		public RewardDisplay ()
		{
		}

		public RewardDisplay (RewardDisplay reward) : base(reward)
		{
			location = string.Copy(reward.location);
			type = string.Copy(reward.type);
		}

		public override Node Clone ()
		{
			return new RewardDisplay (this);
		}

		public override QuestDrawable Create (Quest quest, SheetTitle sheet = SheetTitle.UI)
		{
			return new QuestRewardDisplay(this);
		}
	}

	/// <summary>
	/// Display form of a Collect requirement, with the same item, data and count fields and
	/// defaults.
	/// </summary>
	[Serializable]
	public class CollectInfo : NodeDrawable
	{

		[XmlAttribute]
		[DefaultValue(null)]
		public string item;
		
		[XmlAttribute]
		[DefaultValue(0)]
		public int data = 0;
		
		[XmlAttribute]
		[DefaultValue(1)]
		public int count = 1;

		public CollectInfo ()
		{
		}

		public CollectInfo (CollectInfo collect)
		{
			if (!string.IsNullOrEmpty(collect.item))
			{
				item = string.Copy(collect.item);
			}
			data = collect.data;
			count = collect.count;
		}

		/// <summary>
		/// Copies only the item fields of a Collect. The inverse, ignore and reset markers are
		/// dropped.
		/// </summary>
		public CollectInfo (Collect collect)
		{
			if (!string.IsNullOrEmpty(collect.item))
			{
				item = string.Copy(collect.item);
			}
			data = collect.data;
			count = collect.count;
		}

		public CollectInfo (string item,int data,int count)
		{
			this.item = item;
			this.data = data;
			this.count = count;
		}

		public override Node Clone ()
		{
			return new CollectInfo (this);
		}

		public override QuestDrawable Create (Quest quest, SheetTitle sheet = SheetTitle.UI)
		{
			return new QuestInfoCollect (this);
		}

		/// <summary>
		/// Maps the array one to one in order. An empty input gives an empty array, and a null
		/// input throws.
		/// </summary>
		public static CollectInfo[] Convert (Collect[] collects)
		{
			CollectInfo[] infos = new CollectInfo[collects.Length];
			for (int i = 0; i < collects.Length; i ++)
			{
				infos[i] = new CollectInfo(collects[i]);
			}

			return infos;
		}
		
	}
	/// <summary>
	/// Display form of a Kill requirement. It copies the enemy, with an empty value becoming null,
	/// and the count.
	/// </summary>
	[Serializable]
	public class KillInfo : NodeDrawable
	{
		[XmlAttribute]
		public string enemy;

		[XmlAttribute]
		[DefaultValue(1)]
		public int count = 1;

		public KillInfo ()
		{
		}

		public KillInfo (Kill kill)
		{
			if (!string.IsNullOrEmpty(kill.enemy))
			{
				enemy = string.Copy(kill.enemy);
			}
			count = kill.count;
		}

		public override QuestDrawable Create (Quest quest, SheetTitle sheet = SheetTitle.UI)
		{
			return new QuestInfoKill(this,quest);
		}

		/// <summary>
		/// One KillInfo per Kill, in the same order. The same length rules apply as in
		/// CollectInfo.Convert.
		/// </summary>
		public static KillInfo[] Convert (Kill[] kills)
		{
			KillInfo[] infos = new KillInfo[kills.Length];
			for (int i = 0; i < kills.Length; i ++)
			{
				infos[i] = new KillInfo(kills[i]);
			}
			
			return infos;
		}
	}
	
	/// <summary>
	/// Has no constructor taking a Place, so its fields are filled only by deserialization.
	/// </summary>
	[Serializable]
	public class PlaceInfo : CollectInfo
	{
	
		public PlaceInfo ()
		{
		}

		public override QuestDrawable Create (Quest quest, SheetTitle sheet = SheetTitle.UI)
		{
			return new QuestInfoPlace (this, quest);
		}
	}
	/// <summary>
	/// Display form of a Remove. It has the same fields as CollectInfo; only the runtime drawable
	/// differs.
	/// </summary>
	[Serializable]
	public class RemoveInfo : CollectInfo
	{

		public RemoveInfo ()
		{
		}
		
		public RemoveInfo (Remove remove) : base(remove)
		{
		}

		public RemoveInfo (RemoveInfo remove) : base (remove)
		{
		}

		public override Node Clone ()
		{
			return new RemoveInfo (this);
		}

		public override QuestDrawable Create (Quest quest, SheetTitle sheet = SheetTitle.UI)
		{
			return new QuestInfoRemove (this);
		}

		public static RemoveInfo[] Convert (Remove[] removes)
		{
			RemoveInfo[] infos = new RemoveInfo[removes.Length];
			for (int i = 0; i < removes.Length; i ++)
			{
				infos[i] = new RemoveInfo(removes[i]);
			}
			
			return infos;
		}
	}
	
	/// <summary>
	/// Adds the consume target, which defaults to "Player", to the CollectInfo fields.
	/// </summary>
	[Serializable]
	public class ConsumeInfo : CollectInfo
	{
		
		[XmlAttribute]
		[DefaultValue("Player")]
		public string target = "Player";
		
		public ConsumeInfo ()
		{
		}

		/// <summary>
		/// The base copies item, data and count, then the target reference is copied straight
		/// across.
		/// </summary>
		public ConsumeInfo (Consume consume) : base(consume)
		{
			target = consume.target;
		}

		public ConsumeInfo (ConsumeInfo consume) : base(consume)
		{
			target = consume.target;
		}

		public override Node Clone ()
		{
			return new ConsumeInfo (this);
		}
		
		public override QuestDrawable Create (Quest quest, SheetTitle sheet = SheetTitle.UI)
		{
			return new QuestInfoConsume (this, quest);
		}

		public static ConsumeInfo[] Convert (Consume[] consumes)
		{
			ConsumeInfo[] infos = new ConsumeInfo[consumes.Length];
			for (int i = 0; i < consumes.Length; i ++)
			{
				infos[i] = new ConsumeInfo(consumes[i]);
			}
			
			return infos;
		}

		
	}
	/// <summary>
	/// A Label whose Create builds the info variant of the runtime label. It is what the `label`
	/// tag inside `info` maps to.
	/// </summary>
	[Serializable]
	public class LabelInfo : Label
	{

		public LabelInfo ()
		{
		}

		public override QuestDrawable Create (Quest quest, SheetTitle sheet = SheetTitle.UI)
		{
			return new QuestInfoLabel(this,sheet);
		}


	}
	/// <summary>
	/// An info panel positioned as a Transform. Its tag list differs from StepDrawable's: label
	/// maps to LabelInfo, and the requirement display types are added.
	/// </summary>
	[Serializable]
	public class Info : Transform
	{

		[XmlElement("image",typeof(Image))]
		[XmlElement("label",typeof(LabelInfo))]
		[XmlElement("item",typeof(Item))]
		[XmlElement("recipe",typeof(Recipe))]
		[XmlElement("consume",typeof(ConsumeInfo))]
		[XmlElement("row",typeof(Row))]
		[XmlElement("place",typeof(PlaceInfo))]
		[XmlElement("remove",typeof(RemoveInfo))]
		[XmlElement("collect",typeof(CollectInfo))]
		[XmlElement("kill",typeof(KillInfo))]
		[XmlElement("rewards",typeof(RewardDisplay))]
		public NodeDrawable[] nodes;

		public Info ()
		{
		}

		/// <summary>
		/// The Transform parts are deep-copied through the base, but only the array is new here:
		/// its elements are the same node objects as in the source. With a null nodes the copy
		/// keeps null.
		/// </summary>
		public Info (Info info) : base(info)
		{
			if (info.nodes == null)
			{
				return;
			}
			nodes = new NodeDrawable[info.nodes.Length];
			for (int i = 0; i < info.nodes.Length; i ++)
			{
				nodes[i] = info.nodes[i];
			}
		}

		public override Node Clone ()
		{
			return new Info (this);
		}
	}
	/// <summary>
	/// A Transform holding step drawables. The tag picks the type, and `row` can nest further rows.
	/// </summary>
	[Serializable]
	public class StepDrawable : Transform
	{

		[XmlElement("label", typeof(Label))]
		[XmlElement("fade", typeof(Fade))]
		[XmlElement("image", typeof(Image))]
		[XmlElement("recipe", typeof(Recipe))]
		[XmlElement("item", typeof(Item))]
		[XmlElement("row",typeof(Row))]
		[XmlElement("rewards",typeof(RewardDisplay))]
		public NodeDrawable[] drawables;
	}
	/// <summary>
	/// Adds `option` choices and at most one `info` panel. Replace and Append reuse this shape.
	/// </summary>
	[Serializable]
	public class StepOptions : StepDrawable
	{

		[XmlElement("option")]
		public Option[] options;
		[XmlElement("info", typeof(Info))]
		public Info info;
	}
	/// <summary>
	/// Adds `intro`, `desc` and `finish` dialogs in document order on top of options and drawables.
	/// </summary>
	[Serializable]
	public class StepContents : StepOptions
	{

		[XmlElement("intro", typeof(Intro))]
		[XmlElement("desc", typeof(Desc))]
		[XmlElement("finish", typeof(Finish))]
		public Dialog[] dialogs;
		
	}
	/// <summary>
	/// A step-shaped block with its own content, selected by type and by id. id defaults to "Any".
	/// </summary>
	[Serializable]
	public class Condition : StepContents
	{
		[XmlAttribute]
		public string type;

		[XmlAttribute]
		[DefaultValue("Any")]
		public string id = "Any";
	}
	/// <summary>
	/// A quest step with an id and optional condition blocks. Create hands the whole node to
	/// quest.CreateStep.
	/// </summary>
	[Serializable]
	public class Step : StepContents
	{
		[XmlAttribute]
		public string id;

		[XmlElement("condition")]
		public Condition[] conditions;


		/// <summary>
		/// Subclasses override this to route through their own static factory instead of
		/// quest.CreateStep.
		/// </summary>
		public virtual void Create (Quest quest)
		{
			quest.CreateStep(this);
		}
	}
	/// <summary>
	/// Carries the same content as StepOptions. It is tied to a dialog through
	/// DialogOptions.replace.
	/// </summary>
	[Serializable]
	public class Replace : StepOptions
	{

		public Replace ()
		{
		}
	}
	/// <summary>
	/// Carries the same content as StepOptions. It is tied to a dialog through
	/// DialogOptions.append.
	/// </summary>
	[Serializable]
	public class Append : StepOptions
	{

		public Append ()
		{
		}
	}
	/// <summary>
	/// Shared base for steps that finish on tracked requirements. It inherits Step.Create
	/// unchanged.
	/// </summary>
	[Serializable]
	public class FinishStep : Step
	{

		public FinishStep ()
		{
		}
	}
	/// <summary>
	/// The `craftstep` tag. Every `craft` child becomes one Craft requirement, and Create routes to
	/// QuestStepCraft.Create.
	/// </summary>
	[Serializable]
	public class CraftStep : FinishStep
	{
		[XmlElement("craft")]
		public Craft[] crafts;

		public CraftStep ()
		{
		}

		public override void Create (Quest quest)
		{
			QuestStepCraft.Create (this, quest);
		}
	}
	/// <summary>
	/// The `collectstep` tag. Create routes to QuestStepCollect.Create with the list of collect
	/// requirements.
	/// </summary>
	[Serializable]
	public class CollectStep : FinishStep
	{
		[XmlElement("collect")]
		public Collect[] collects;
		
		public CollectStep ()
		{
		}
		
		public override void Create (Quest quest)
		{
			QuestStepCollect.Create (this, quest);
		}
		
	}
	
	/// <summary>
	/// The `removestep` tag. RemoveInfo.Convert maps its Remove array to display nodes in the same
	/// order.
	/// </summary>
	[Serializable]
	public class RemoveStep : FinishStep
	{
		[XmlElement("remove")]
		public Remove[] removes;
		
		public RemoveStep ()
		{
		}
		
		public override void Create (Quest quest)
		{
			QuestStepRemove.Create (this, quest);
		}


	}
	
	/// <summary>
	/// The `killstep` tag. KillInfo.Convert maps its Kill array one to one, and Create routes to
	/// QuestStepKill.Create.
	/// </summary>
	[Serializable]
	public class KillStep : FinishStep
	{
		[XmlElement("kill")]
		public Kill[] kills;
		
		public KillStep ()
		{
		}
		
		public override void Create (Quest quest)
		{
			QuestStepKill.Create (this, quest);
		}
	}
	
	/// <summary>
	/// The `consumestep` tag. Its Consume array feeds ConsumeInfo.Convert, and Create routes to
	/// QuestStepConsume.Create.
	/// </summary>
	[Serializable]
	public class ConsumeStep : FinishStep
	{
		[XmlElement("consume")]
		public Consume[] consumes;
		
		public ConsumeStep ()
		{
		}
		
		public override void Create (Quest quest)
		{
			QuestStepConsume.Create (this, quest);
		}
	}

}
