/// <summary>
/// Callback and option enums for syncing networked objects: what a view sends, how transforms and
/// rigidbodies are serialized, and how ownership may change.
/// </summary>
public interface IPunObservable
{
    void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info);
}

public enum ViewSynchronization { Off, ReliableDeltaCompressed, Unreliable, UnreliableOnChange }
public enum OnSerializeTransform { OnlyPosition, OnlyRotation, OnlyScale, PositionAndRotation, All }
public enum OnSerializeRigidBody { OnlyVelocity, OnlyAngularVelocity, All }
public enum OwnershipOption { Fixed, Takeover, Request }
