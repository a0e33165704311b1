/*
 * Scene setup that first caches the Player-tagged object's controller and drag component in Init.
 * It then hands App.MgrTool.YieldMethod a callback with 3f. Unless _IsFree is set, that callback
 * locks movement when App.MgrUnlock.CheckUnlock returns false, and passes CheckUnlock a callback
 * that unlocks movement again.
 */
using UnityEngine;

public class MS_EXP : MgrScene {

    public bool _IsFree = false;

    private Player_Controller m_PlayerControl;
    private UIDragObject m_UIDragObject;

	// Use this for initialization
	void Start () {
        // Must run before the callback below, which dereferences both cached fields.
        Init();
        App.MgrTool.YieldMethod(3f, () =>
            {
                if (_IsFree)
                {
                    return;
                }
                if (!App.MgrUnlock.CheckUnlock(() =>
                    {
                        m_PlayerControl._Disable = false;
                        m_UIDragObject._Move = true;
                        
                    }))
                {
                    m_PlayerControl._Disable = true;
                    m_UIDragObject._Move = false;
                }
                
            });
        
	}

    void Init()
    {
        m_PlayerControl = GameObject.FindGameObjectWithTag("Player").GetComponent<Player_Controller>();
        m_UIDragObject = GameObject.FindGameObjectWithTag("Player").GetComponent<UIDragObject>();
    }
	
}
