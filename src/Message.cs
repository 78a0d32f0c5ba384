using UnityEngine;

/// <summary>
/// Carries an optional sender GameObject and an untyped payload.
/// </summary>
public class Message
{
    public Message(GameObject sender, object param)
    {
        this.sender = sender;
        this.param = param;
    }

    public Message(object param)
    {
        this.param = param;
    }

    public GameObject sender { get; set; }

    public object param { get; set; }
}
