/*
 * Deletes a world by the name last passed to WorldName, through WorldManager.Delete. On failure it
 * sends HideQuestionEx and shows the exception text; on success a coroutine clears the world list,
 * waits 0.3 seconds, refreshes it and sends HideQuestion.
 */
using Blocksters.Logger;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class WorldRemuver : MonoBehaviour
{
	public GameObject labelObj;

	public WorldManager worldManager;

    public GameObject exeption;
    public UILabel exeptionMessage;

    private string worldName;

    public GameObject menuAction;

    public UIWorldStorage worldList;
    
	private void DeleteWorld()
	{
	    try
	    {
            worldManager.Delete(worldName);
	    }
	    catch (Exception e)
	    {

	        menuAction.SendMessage("HideQuestionEx");

	        exeption.SetActiveRecursively(true);
	        exeptionMessage.text = "" + e;

	        // Returning here skips both the list refresh and HideQuestion.
	        return;
	    }

	    StartCoroutine(UpdateList());
	}

	private void WorldName(string name)
	{
        worldName = name;
	}
    
	private IEnumerator UpdateList()
    {
        worldList.ClearList();

        yield return new WaitForSeconds(0.3F);

		worldList.Refresh();

		menuAction.SendMessage("HideQuestion");
    }
}
