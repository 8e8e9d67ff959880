/*
 * Builds a sprite description from quest data once, then on each Activate clones a template,
 * applies that sprite setup and hands placement to the stored transform.
 */
using UnityEngine;

public class QuestImage : QuestDrawable
{
	public UIAtlas atlas;
	public string sprite;
	public UIWidget.Pivot pivot;
	public Color color;
	
	public QuestImage (QuestXml.Image imagesXml)
	{
		// Any persist element counts as true, whatever its value.
		persist = (imagesXml.persist != null);
		atlas = QuestManager.FindAtlas(imagesXml.atlas);
		sprite = imagesXml.sprite;
		pivot = Helper.ParseEnum<UIWidget.Pivot>(imagesXml.pivot);
		color = imagesXml.color.ToColor();
		trans = QuestTransformBase.Create(imagesXml);
	}
	
	public override GameObject Activate (GameObject prefab = null, GameObject parent = null)
	{
		QuestManager manager = QuestManager.instance;
		// A null prefab falls back to the manager's image template, which must carry a UISprite.
		GameObject obj = GameObject.Instantiate(prefab ?? manager.imagePrefab) as GameObject;
		UISprite uisprite = obj.GetComponent<UISprite>();
		uisprite.atlas = atlas;
		uisprite.spriteName = sprite;
		uisprite.pivot = pivot;
		uisprite.color = color;
		if (uisprite.spriteName == "RadarArrowGreen") {
			uisprite.depth = 1000;
		}
		trans.Activate(obj, parent);
		return obj;
	}
}
