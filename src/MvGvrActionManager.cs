using System.Collections.Generic;

/// <summary>
/// MobileVR Project
///
/// Keeps the user's actions so that the latest can be taken back
/// </summary>

public class MvGvrActionManager
{
  private static MvGvrActionManager m_instance = null;
  private List<MvGvrAction> m_arActions = new List<MvGvrAction>();

  public static MvGvrActionManager Instance()
  {
    if (m_instance == null)
    {
      m_instance = new MvGvrActionManager();
    }
    return m_instance;
  }

  public void AddAction(MvGvrAction action)
  {
    m_arActions.Add(action);
  }

  public void UnwindLatestAction()
  {
    if (m_arActions.Count == 0)
    {
      return;
    }

    MvGvrAction action = m_arActions[m_arActions.Count - 1];
    m_arActions.RemoveAt(m_arActions.Count - 1);
    action.Unwind();
  }
}
