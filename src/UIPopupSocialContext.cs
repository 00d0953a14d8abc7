/*
 * Base for social popup modes. Subclasses supply the type, the title, button and explanation
 * texts, friend-list loading and the send action. The shared code keeps a capped list of selected
 * user ids and can show a one-button notice popup. Both clearing methods empty that same selection
 * list.
 */
using UnityEngine;
using UnityEngine.Events;
using System.Collections.Generic;


public abstract class UIPopupSocialContext
{
    protected UnityAction m_finishCallback;
    protected string m_nextPage;

    protected List<string> m_selectedUser = new List<string>();
    public List<string> selectedUser { get { return m_selectedUser; } }

    public bool selectAll = false;


    public UnityAction finishCallback { set { m_finishCallback = value; } }

    public abstract UISocialContextType type { get; }

    public abstract string titleName { get; }
    public abstract string buttonName { get; }
    public abstract string explainText { get; }

    public abstract void LoadFriendList();
    public abstract void OnSendButtonClicked();

    public virtual void LoadNextFriendList()
    { 
        
    }

    public virtual void OnFinishClosedAnimation()
    {

    }

    protected void OnSendPopup(string context, UnityAction callback = null)
    {
        UIPopupOneButton tempPopup = UIPopupManager.CreateOneButtonPopup(BlSingleton<StringDataTable>.Instance.Get("Fcb009"), context, BlSingleton<StringDataTable>.Instance.Get("bat007"), callback, false);
        // Moves the popup to the end of its parent's children so it draws above its siblings.
        tempPopup.rectTransform.SetAsLastSibling();
    }


    public bool AddSelectList(string userId)
    {
        bool retValue = false;

        // Below 50 selected ids the call returns true. At 50 or more, nothing is added and the
        // call returns false.
        if (m_selectedUser.Count < 50)
        {
            m_selectedUser.AddIfDoesNotContain(userId);
            retValue = true;
        }

        return retValue;
    }
    
    public void RemoveSelectList(string userId)
    {
        m_selectedUser.Remove(userId);
    }

    public void ClearFriendList()
    {
        m_selectedUser.Clear();
    }

    public void ClearSendList()
    {
        m_selectedUser.Clear();
    }
}
