/*
 * Tutorial helper with two uses. SetEventDist arms a check that calls ts.RunEvent with the given
 * id once this object's x is at or below the hero's x plus dist_x. SetEventPanel moves every
 * object in objList to a given panel depth and sorting order, adding a UIPanel where none exists.
 * ClearPanel undoes that: it restores the saved values on existing panels and destroys the added
 * ones.
 */
using System.Collections.Generic;
using UnityEngine;

public class TutorEvent : MonoBehaviour
{
    public TutorSystem ts { get; set; }

    public GameObject[] objList;
    string tid;
    bool isDist = false;
    float dist_x = 0;
    
    List<UIPanel> newPanels = new List<UIPanel>();
    class PanelVal
    {
        public UIPanel panel;
        public int depth;
        public int sortingOrder;
    }
    List<PanelVal> refPanels = new List<PanelVal>();

    void Awake()
    {
    }

    void Update()
    {
    	if( isDist )
    	{
    		// Example: with the hero at x 3 and dist_x 2, the event fires once this object's x is
    		// 5 or less. isDist is cleared first, so it fires only once per SetEventDist.
    		if( transform.position.x <= ts.gm.cHero.transform.position.x + dist_x )
    		{
    			isDist = false;
    			
                ts.RunEvent(tid, true);
            }
        }
    }
	
    public void SetEventDist(TutorSystem _ts, string _tid, float _dist_x)
    {
        isDist = true;
        ts = _ts;
        tid = _tid;
        dist_x = _dist_x;
    }

    public void SetEventPanel(TutorSystem _ts, int order)
    {
        ts = _ts;
        for (int i = 0; i < objList.Length; i++)
        {
            UIPanel panel = objList[i].GetComponent<UIPanel>();
            if (panel != null)
            {
                PanelVal pv = new PanelVal();
                pv.panel = panel;
                // depth and sortingOrder are both saved, and ClearPanel restores each of them.
                pv.depth = panel.depth;
                pv.sortingOrder = panel.sortingOrder;
                refPanels.Add(pv);
            }
            else
            {
                // Panels added here are tracked separately, so ClearPanel destroys them instead of
                // restoring values.
                panel = objList[i].AddComponent<UIPanel>();
                newPanels.Add(panel);
            }
            panel.depth = order;
            panel.sortingOrder = order;
            panel.gameObject.SetActive(false);
            panel.gameObject.SetActive(true);
        }
    }

    public void ClearPanel()
    {
        for (int i = 0; i < refPanels.Count; i++)
        {
            PanelVal pv = refPanels[i];
            pv.panel.sortingOrder = pv.sortingOrder;
            pv.panel.depth = pv.depth;
        }
        // Both lists are emptied, so a second ClearPanel call does nothing.
        refPanels.Clear();

        for (int i = 0; i < newPanels.Count; i++)
        {
            Destroy(newPanels[i]);
        }
        newPanels.Clear();
    }
}
