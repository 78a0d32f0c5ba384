/*
 * Runs when MainFacade sends startcmd; it only logs and ignores the panel body.
 */
using PureMVC.Interfaces;
using PureMVC.Patterns;
using UnityEngine;

public class StartCommand : SimpleCommand
{

    public StartCommand()
    {

    }

    public override void Execute(INotification notification)
    {
        Debug.Log(" startcmd execute");
    }
}
