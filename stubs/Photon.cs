// Stand-in for Photon PUN classic: a PhotonStream over a plain queue and the message info's timestamp; no networking.
using System.Collections.Generic;

public class PhotonStream
{
    readonly bool write;
    readonly Queue<object> data;

    public PhotonStream(bool write, object[] incomingData)
    {
        this.write = write;
        data = incomingData == null ? new Queue<object>() : new Queue<object>(incomingData);
    }

    public bool isWriting { get { return write; } }
    public bool isReading { get { return !write; } }
    public int Count { get { return data.Count; } }
    public void SendNext(object obj) { data.Enqueue(obj); }
    public object ReceiveNext() { return data.Dequeue(); }
    public object[] ToArray() { return data.ToArray(); }
}

public struct PhotonMessageInfo
{
    public PhotonMessageInfo(double timestamp) { this.timestamp = timestamp; }
    public double timestamp { get; }
}
