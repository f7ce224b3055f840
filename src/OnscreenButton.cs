/*
 * Routes touches on an onscreen button to player1's movement and attack components; the public
 * flags choose which actions this button triggers. Start caches the components once. Every handler
 * returns early while Time.timeScale is 0, so a paused game ignores touches.
 */
using UnityEngine;

public class OnscreenButton : MonoBehaviour 
{
    GameObject _player;
    GameObject _playerAltAttack;
    PlayerControls _playerControls;
    PlayerAttack _playerAttack;
    PlayerSpecialAttack _playerSpecialAttack;

    public bool attack = false;
    public bool move = false;
    public bool bomb = false;

    /// <summary>
    /// If PlayerManager.player1 is unset, every cached reference stays null and each handler skips
    /// its calls.
    /// </summary>
    void Start()
    {
        _player = PlayerManager.player1;
        if(_player)
        {
            _playerAltAttack = _player.transform.FindChild("attack_powerup").gameObject;
            _playerAltAttack.SetActive(false);
            _playerControls = _player.GetComponent<PlayerControls>();
            _playerAttack = _player.GetComponent<PlayerAttack>();
            _playerSpecialAttack = _player.GetComponent<PlayerSpecialAttack>();
        }
    }

    public void OnTouchDown (Vector2 hitPos)
    {
        if(Time.timeScale == 0)
            return;

        if(_playerControls && move)
            _playerControls.moveStart(hitPos);

        if(_playerSpecialAttack && attack)
            _playerSpecialAttack.attack();

        if(_playerSpecialAttack && bomb)
            _playerSpecialAttack.bomb();
    }
    
    public void OnTouchMove (Vector2 hitPos)
    {
        if(Time.timeScale == 0)
            return;

        if(_playerControls && move)
            _playerControls.moveTrack(hitPos);
        
        // Dragging fires the regular attack whatever the move, attack or bomb flags are set to.
        if(_playerAttack)
            _playerAttack.attack();
    }
    
    public void OnTouchHold (Vector2 hitPos)
    {
        if(Time.timeScale == 0)
            return;

        // Holding fires the regular attack only outside the editor and the web player.
        if(!Application.isEditor && !Application.isWebPlayer && _playerAttack)
            _playerAttack.attack();
    }
    
    public void OnTouchUp ()
    {
        if(Time.timeScale == 0)
            return;

        if(_playerControls && move)
            _playerControls.moveStop();
    }
}
