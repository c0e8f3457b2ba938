/*
 * Shows an event collection's name and info in two text labels and keeps a reference to the
 * collection passed in.
 */
using PlayFab.ClientModels;
using UnityEngine;
using UnityEngine.UI;

public class PanelEventCollectionInfo : MonoBehaviour
{
    public Text labelCollectionName;
    public Text labelCollectionInfo;

    public EventCollection eventCollection;

    public void SetEventCollection(EventCollection _eventCollection)
    {
        eventCollection = _eventCollection;
        labelCollectionName.text = eventCollection.Name;
        labelCollectionInfo.text = eventCollection.Info;
    }
}
