/*
 * Fills pre-created child slots with pd.mailBoxList in order, hiding unused slots and showing the
 * empty marker when there is no mail. The list is sorted in place on the first enable of this
 * component only; mail added later keeps its list position. Mail beyond the number of child slots
 * is not shown.
 */
using UnityEngine;
using System;

public class PopMail : PopBase
{
    public Transform contents;
    public UIScrollView scrollview;
    public GameObject empty;

    private bool bSorted;
    private PersistData pd = PersistData.GetInstance();

    void OnEnable()
    {
        if (!bSorted)
        {
            SortByDate();
            bSorted = true;
        }
        Make();
    }

    void OnDisable()
    {
    }

    public override void Make()
    {
        // The empty marker is tied only to the mail count, not to how many slots are active.
        empty.SetActive(pd.mailBoxList.Count == 0);

        for (int i = 0; i < contents.childCount; i++)
        {
            Transform t = contents.GetChild(i);
            if (i < pd.mailBoxList.Count)
            {
                MailBox mailbox = pd.mailBoxList[i];
                MailSlot slot = t.GetComponent<MailSlot>();
                slot.SetData(this, mailbox);
                t.gameObject.SetActive(true);
            }
            else
            {
                t.gameObject.SetActive(false);
            }
        }

        scrollview.ResetPosition();
    }

    /// <summary>
    /// Bubble sort that puts dated mail newest first and moves INFINITY entries to the end. A mail
    /// marked INFINITY always swaps rightward, and a dated mail never passes one. For example,
    /// INFINITY, March, January becomes March, January, INFINITY.
    /// </summary>
    private void SortByDate()
    {
        for (int i = 0; i < pd.mailBoxList.Count - 1; i++)
        {
            for (int j = 0; j < pd.mailBoxList.Count - 1; j++)
            {
                MailBox m1 = pd.mailBoxList[j];
                MailBox m2 = pd.mailBoxList[j + 1];
                bool bCompare = false;
                if (m1.date == "INFINITY")
                {
                    bCompare = true;
                }
                else
                {
                    if (m2.date == "INFINITY")
                    {
                        // Leaves a dated mail ahead of an INFINITY one, skipping the parse of
                        // INFINITY.
                        continue;
                    }
                    else
                    {
                        DateTime date1 = DateTime.Parse(m1.date);
                        DateTime date2 = DateTime.Parse(m2.date);
                        if (date1 < date2)
                        {
                            bCompare = true;
                        }
                    }                    
                }

                if (bCompare)
                {
                    MailBox temp = pd.mailBoxList[j];
                    pd.mailBoxList[j] = pd.mailBoxList[j + 1];
                    pd.mailBoxList[j + 1] = temp;
                }
            }
        }
    }
}
