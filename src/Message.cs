using UnityEngine;

public class Message
{
    public Message(GameObject sender, object parma)
    {
        this.sender = sender;
        this.parma = parma;
    }

    /// <summary>
    /// sender stays null with this constructor.
    /// </summary>
    public Message(object parma)
    {
        this.parma = parma;
    }

    public GameObject sender { get; set; }

    /// <summary>
    /// Untyped payload; receivers must cast it.
    /// </summary>
    public object parma { get; set; }
}
