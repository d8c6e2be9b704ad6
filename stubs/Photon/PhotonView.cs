// Stand-in for Photon PUN's network objects: PhotonView, the network behaviours and their callbacks, RPCs and the
// serialization stream.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Photon
{
    public class MonoBehaviour : UnityEngine.MonoBehaviour
    {
        public PhotonView photonView
        {
            get { return GetComponent<PhotonView>(); }
        }
    }

    // PUN's callbacks reach every behaviour by name; these are the ones a behaviour may override.
    public class PunBehaviour : MonoBehaviour
    {
        public virtual void OnConnectedToMaster()
        {
        }

        public virtual void OnJoinedRoom()
        {
        }

        public virtual void OnLeftRoom()
        {
        }

        public virtual void OnPhotonJoinRoomFailed(object[] codeAndMsg)
        {
        }

        public virtual void OnPhotonRandomJoinFailed(object[] codeAndMsg)
        {
        }

        public virtual void OnMasterClientSwitched(PhotonPlayer newMasterClient)
        {
        }

        public virtual void OnPhotonPlayerConnected(PhotonPlayer newPlayer)
        {
        }

        public virtual void OnPhotonPlayerDisconnected(PhotonPlayer otherPlayer)
        {
        }

        public virtual void OnPhotonInstantiate(PhotonMessageInfo info)
        {
        }
    }
}

public interface IPunObservable
{
    void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info);
}

[AttributeUsage(AttributeTargets.Method)]
public class PunRPC : Attribute
{
}

public enum PhotonTargets
{
    All,
    Others
}

public class PhotonMessageInfo
{
    public PhotonMessageInfo(PhotonPlayer sender, double timestamp, PhotonView view)
    {
        this.sender = sender;
        this.timestamp = timestamp;
        photonView = view;
    }

    public PhotonPlayer sender { get; private set; }

    public double timestamp { get; private set; }

    public PhotonView photonView { get; private set; }
}

// The values a view writes, in order, or the values it reads back in the same order.
public class PhotonStream
{
    private readonly List<object> _data;
    private int _read;

    public PhotonStream(bool write, object[] incomingData)
    {
        isWriting = write;
        _data = incomingData != null ? new List<object>(incomingData) : new List<object>();
    }

    public bool isWriting { get; private set; }

    public int Count
    {
        get { return _data.Count; }
    }

    public void SendNext(object obj)
    {
        if (isWriting)
        {
            _data.Add(obj);
        }
    }

    public object ReceiveNext()
    {
        if (isWriting || _read >= _data.Count)
        {
            Debug.LogError("Error: you cannot read this stream that you are writing!");
            return null;
        }
        return _data[_read++];
    }

    public void Serialize(ref float value)
    {
        if (isWriting)
        {
            _data.Add(value);
        }
        else if (_read < _data.Count)
        {
            value = (float)_data[_read++];
        }
    }

    public object[] ToArray()
    {
        return _data.ToArray();
    }
}

public class PhotonView : Photon.MonoBehaviour
{
    [SerializeField]
    private int _viewID;

    // The components whose OnPhotonSerializeView writes and reads the view's state.
    public List<Component> ObservedComponents = new List<Component>();

    internal PhotonPlayer _owner;

    public int viewID
    {
        get { return _viewID; }
        set
        {
            LocalServer.Views.Remove(_viewID);
            _viewID = value;
            if (value != 0)
            {
                LocalServer.Views[value] = this;
            }
        }
    }

    public object[] instantiationData { get; internal set; }

    // A view placed in the scene (no owner) belongs to the room's master client.
    public PhotonPlayer owner
    {
        get { return _owner ?? PhotonNetwork.masterClient; }
    }

    public bool isMine
    {
        get { return _owner != null ? _owner == PhotonNetwork.player : PhotonNetwork.isMasterClient; }
    }

    public static PhotonView Find(int viewID)
    {
        PhotonView view;
        return LocalServer.Views.TryGetValue(viewID, out view) && view != null ? view : null;
    }

    // All: runs here at once and goes to the others; Others: goes to the other players of the room only.
    public void RPC(string methodName, PhotonTargets target, params object[] parameters)
    {
        LocalServer.SendRpc(this, methodName, target, parameters ?? new object[0]);
    }

    private void Awake()
    {
        if (_viewID != 0)
        {
            LocalServer.Views[_viewID] = this;
        }
    }

    private void OnDestroy()
    {
        PhotonView registered;
        if (LocalServer.Views.TryGetValue(_viewID, out registered) && ReferenceEquals(registered, this))
        {
            LocalServer.Views.Remove(_viewID);
        }
    }
}
