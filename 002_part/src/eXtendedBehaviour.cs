/*
 * A MonoBehaviour base class that lets code register plain delegates for Unity lifecycle,
 * per-frame, input, transform, screen-size and physics events, without overriding the message
 * methods. Each registration method puts its callback into a collection inside one private Events
 * instance, and that collection is created only on first use. Unity's Awake, Start, Update,
 * OnEnable/OnDisable and collision/trigger messages then walk those collections and invoke the
 * callbacks. Most calls are wrapped in try/catch, so a failing callback is logged with
 * Debug.LogError and the rest still run. The change detectors compare a cached baseline with the
 * live value each frame, notify the listeners, then advance the baseline.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Awake and Start each read their callback lists once. Callbacks registered after those messages
/// have run never fire.
/// </summary>
public class eXtendedBehaviour : MonoBehaviour
{
    #region Delegates
        public delegate void EventCall               ();
        public delegate void EventOnAwake            ();
        public delegate void EventOnStart            ();
        public delegate void EventOnStartDelayed     ();
        public delegate IEnumerator EventOnStartIE   ();
        public delegate void EventOnUpdate           ();
        public delegate void EventOnUpdateTimed      ();
        /// <summary>
        /// Change callbacks receive the previously cached value first and the newly observed value
        /// second.
        /// </summary>
        public delegate void EventOnResolutionChange (Vector2 last, Vector2 current);
        public delegate void EventOnMove             (Vector3 last, Vector3 current);
        public delegate void EventOnRotate           (Vector3 last, Vector3 current);
        public delegate void EventOnRotateQuaternion (Quaternion last, Quaternion current);
        public delegate void EventOnPressKey         ();
        /// <summary>
        /// Receives Down on the frame a key goes down and Up on the frame it is released.
        /// </summary>
        public delegate void EventOnPressKeyReturned (KeyStatus keyStatus);
        public delegate void EventOnCollide          (XCollision collision, CollideStatus status);
        public delegate void EventOnCollideTyped     (CollideType type, XCollision collision, CollideStatus status);
        public delegate void EventOnCollideWithGameObject (GameObject gameObject, XCollision collision, CollideStatus status);
        public delegate void EventOnCollideWithGameObjectTyped(GameObject gameObject, CollideType type, XCollision collision, CollideStatus status);
        public delegate void EventOnStatusChange (Status status);
    #endregion
    #region Enumerators
        public enum KeyStatus { Down, Up }
        public enum CollideStatus { Start, Stay, Finish }
        public enum CollideType { Both, Collision, Trigger }
        public enum Status { Enabled, Disabled }
    #endregion
    #region Classes
        /// <summary>
        /// Wraps either a physics Collision or a trigger Collider. Each constructor sets only its
        /// own field and leaves the other null, and the dispatcher uses that to tell collisions
        /// from triggers.
        /// </summary>
        public class XCollision
        {
            public Collision collision;
            public Collider collider;

            public XCollision(Collision collision) { this.collision = collision; }
            public XCollision(Collider  collider ) { this.collider  = collider;  }
        }
        /// <summary>
        /// Every collection here stays null until its first registration. Each kernel returns early
        /// while its collection is null, so an unused event kind costs only a null check per frame.
        /// </summary>
        private class Events
        {
            /// <summary>
            /// One registered collide listener. The Add overloads set exactly one of the four
            /// delegate fields, plus the optional filters.
            /// </summary>
            public class Collide
            {
                /// <summary>
                /// When hasType is false, colliderType is ignored and both collisions and triggers
                /// pass. hasGameObject gates colliderGameObject in the same way.
                /// </summary>
                public bool                          hasType;
                public bool                          hasGameObject;
                public GameObject                    colliderGameObject;
                public CollideType                   colliderType;
                public EventOnCollide                delegateEventOnCollide;
                public EventOnCollideTyped           delegateEventOnCollideTyped;
                public EventOnCollideWithGameObject  delegateEventOnCollideWithGameObject;
                public EventOnCollideWithGameObjectTyped delegateEventOnCollideWithGameObjectTyped;
            }
            /// <summary>
            /// delay is the period in seconds. current is the time accumulated since the last
            /// firing and starts at 0.
            /// </summary>
            public class UpdateTimed { public float delay; public float current; public EventOnUpdateTimed delegateEventOnUpdateTimed; }
            public List<EventOnAwake>                   onAwake;
            public List<EventOnStart>                   onStart;
            public List<EventOnStartIE>             onStartIE;
            /// <summary>
            /// Keyed by the delegate itself, so Dictionary.Add throws ArgumentException if the same
            /// delegate is registered twice. The value is the wait in seconds.
            /// </summary>
            public Dictionary<EventOnStartDelayed, float>        onStartDelayed;
            public List<EventOnUpdate>                  onUpdate;
            public List<Collide>                        onCollide;
            public List<UpdateTimed>                    onUpdateTimed;
            public List<EventOnResolutionChange>        onResolutionChange;
            public List<EventOnMove>                    onMove;
            public List<EventOnRotate>                  onRotate;
            public List<EventOnRotateQuaternion>        onRotateQuaternion;
            /// <summary>
            /// The value is the watched key. KeyCode.None stands for any key.
            /// </summary>
            public Dictionary<EventOnPressKey, KeyCode> onPressKey;
            public Dictionary<EventOnPressKeyReturned, KeyCode> onPressKeyReturned;
            public List<EventOnStatusChange>            onStatusChange;
            /// <summary>
            /// Baselines for the change detectors. Resolution is seeded in Awake, while position
            /// and eulerAngles start at zero, so the first checked frame reports a change from zero
            /// if the object is away from the origin or rotated. rotation starts as the all-zero
            /// quaternion, which does not compare equal to a real rotation, so the first checked
            /// frame fires the quaternion listeners with that as the previous value.
            /// </summary>
            public Vector2                              resolution;
            public Vector3                              position;
            public Vector3                              eulerAngles;
            public Quaternion                           rotation;
            /// <summary>
            /// Cached in Awake. The move and rotate kernels read the transform through this field.
            /// </summary>
            public Transform                            transform;
        }
    #endregion
    /// <summary>
    /// Holds all registrations and baselines for this component instance.
    /// </summary>
    private Events events = new Events();
    /// <summary>
    /// Called first in Awake, before the onAwake callbacks run. Callbacks registered in an override
    /// therefore still see Awake, the first OnEnable and Start.
    /// </summary>
    protected virtual void OnInitialize () { }
    private void Awake()
    {
        OnInitialize();
        // Runs callbacks in registration order. An exception is logged and the loop moves on to
        // the next callback.
        if (events.onAwake != null) foreach (EventOnAwake delegateEventOnAwake in events.onAwake) { try { delegateEventOnAwake(); } catch (Exception e) { Debug.LogError(e); } }
        // Seeds the resolution baseline, so OnResolutionChangeKernel fires only on a later change
        // and not on the first frame.
        events.resolution = new Vector2(Screen.width, Screen.height);
        events.transform = transform;
    }
    private void Start()
    {
        // Plain start callbacks run first, then the coroutine starters, then the delayed starters,
        // all within this one Start call.
        if (events.onStart != null) foreach (EventOnStart delegateEventOnStart in events.onStart) { try { delegateEventOnStart(); } catch (Exception e) { Debug.LogError(e); } }
        if (events.onStartIE   != null) foreach (EventOnStartIE   delegateEventOnStartIE   in events.onStartIE  ) { try { StartCoroutine(delegateEventOnStartIE()); } catch (Exception e) { Debug.LogError(e); } }
        // Each delayed entry gets its own coroutine. The order follows Dictionary enumeration,
        // which is not specified.
        if (events.onStartDelayed != null) foreach (KeyValuePair<EventOnStartDelayed, float> delegateEventOnStartDelayed in events.onStartDelayed) { StartCoroutine(OnStartDelayed(delegateEventOnStartDelayed.Key, delegateEventOnStartDelayed.Value)); }
    }
        /// <summary>
        /// Waits delay seconds with WaitForSeconds, which follows scaled time, then invokes the
        /// delegate once and logs any exception.
        /// </summary>
        private IEnumerator OnStartDelayed(EventOnStartDelayed _delegate, float delay)
        {
            yield return new WaitForSeconds(delay);
            try { _delegate(); } catch (Exception e) { Debug.LogError(e); }
        }
    /// <summary>
    /// Per-frame order: plain update callbacks, timed callbacks, then the position, Euler,
    /// quaternion, key, key-with-status and resolution checks. Callbacks must not register into the
    /// list currently being walked. List enumeration throws InvalidOperationException once the list
    /// changes, and that happens outside the per-callback try/catch.
    /// </summary>
    private void Update()
    {
        if(events.onUpdate != null) foreach (EventOnUpdate delegateEventOnUpdate in events.onUpdate) { try { delegateEventOnUpdate(); } catch (Exception e) { Debug.LogError(e); } }
        OnUpdateTimedKernel();
        OnMoveKernel();
        OnRotateKernel();
        OnRotateQuaternionKernel();
        OnPressKeyKernel();
        OnPressKeyReturnedKernel();
        OnResolutionChangeKernel();
    }
        /// <summary>
        /// Shared by OnEnable and OnDisable. Unity calls OnEnable after Awake and before Start, so
        /// a listener registered later than OnInitialize or an onAwake callback misses the first
        /// Enabled.
        /// </summary>
        private void OnStatusChangeKernel(Status status)
        {
            if (events.onStatusChange == null) return;
            foreach (EventOnStatusChange delegateEventOnStatusChange in events.onStatusChange) { try { delegateEventOnStatusChange(status); } catch (Exception e) { Debug.LogError(e); } }
        }
    private void OnEnable () { OnStatusChangeKernel(Status.Enabled ); }
    private void OnDisable() { OnStatusChangeKernel(Status.Disabled); }
        /// <summary>
        /// Each entry keeps its own accumulator, so entries with different delays run independently
        /// of each other.
        /// </summary>
        private void OnUpdateTimedKernel()
        {
            if (events.onUpdateTimed == null) return;
            float delta = Time.deltaTime;
            foreach (Events.UpdateTimed delegateEventOnUpdateTimed in events.onUpdateTimed)
            {
                delegateEventOnUpdateTimed.current += delta;
                // Fires at most once per frame and carries the surplus over. Example with delay
                // 0.5 and frames of 0.3 s: current goes 0.3, then 0.6 (fires, leaving 0.1), then
                // 0.4, then 0.7 (fires, leaving 0.2). A delay of 0 fires every frame.
                if (delegateEventOnUpdateTimed.current >= delegateEventOnUpdateTimed.delay)
                {
                    delegateEventOnUpdateTimed.current -= delegateEventOnUpdateTimed.delay;
                    try { delegateEventOnUpdateTimed.delegateEventOnUpdateTimed(); } catch (Exception e) { Debug.LogError(e); }
                }
            }
        }
        /// <summary>
        /// Fires once in each frame where the world position differs from the last reported one,
        /// then moves the baseline. An object that does not move causes no calls.
        /// </summary>
        private void OnMoveKernel()
        {
            if (events.onMove == null) return;
            // Unity's Vector3 == is approximate, so movements below its tolerance are not
            // reported. Because the baseline stays put, such movements add up until they exceed
            // the tolerance.
            if (events.transform.position == events.position) return;
            Vector3 rebuild = new Vector3(events.transform.position.x, events.transform.position.y, events.transform.position.z);
            foreach (EventOnMove delegateEventOnMove in events.onMove) { try { delegateEventOnMove(events.position, rebuild); } catch (Exception e) { Debug.LogError(e); } }
            events.position = rebuild;
        }
        /// <summary>
        /// Same baseline pattern as OnMoveKernel, applied to transform.eulerAngles.
        /// </summary>
        private void OnRotateKernel()
        {
            if (events.onRotate == null) return;
            if (events.transform.eulerAngles == events.eulerAngles) return;
            Vector3 rebuild = new Vector3(events.transform.eulerAngles.x, events.transform.eulerAngles.y, events.transform.eulerAngles.z);
            foreach (EventOnRotate delegateEventOnRotate in events.onRotate) { try { delegateEventOnRotate(events.eulerAngles, rebuild); } catch (Exception e) { Debug.LogError(e); } }
            events.eulerAngles = rebuild;
        }
        /// <summary>
        /// Same baseline pattern, applied to transform.rotation and using Unity's approximate
        /// Quaternion equality.
        /// </summary>
        private void OnRotateQuaternionKernel()
        {
            if (events.onRotateQuaternion == null) return;
            if (events.transform.rotation == events.rotation) return;
            Quaternion rebuild = new Quaternion(events.transform.rotation.x, events.transform.rotation.y, events.transform.rotation.z, events.transform.rotation.w);
            foreach (EventOnRotateQuaternion delegateEventOnRotateQuaternion in events.onRotateQuaternion) { try { delegateEventOnRotateQuaternion(events.rotation, rebuild); } catch (Exception e) { Debug.LogError(e); } }
            events.rotation = rebuild;
        }
        /// <summary>
        /// Fires on key-down frames only. Holding a key does not repeat the call.
        /// </summary>
        private void OnPressKeyKernel()
        {
            if (events.onPressKey == null) return;
            foreach (KeyValuePair<EventOnPressKey, KeyCode> keyValuePair in events.onPressKey)
            {
                // KeyCode.None is stored by the single-argument AddEventOnPressKey and means any
                // key. Input.anyKeyDown is true on the first frame any key or mouse button is
                // pressed.
                if (keyValuePair.Value == KeyCode.None)
                {
                    if (Input.anyKeyDown) { try { keyValuePair.Key(); } catch (Exception e) { Debug.LogError(e); } }
                }
                else if (Input.GetKeyDown(keyValuePair.Value)) { try { keyValuePair.Key(); } catch (Exception e) { Debug.LogError(e); } }
            }
        }
        private void OnPressKeyReturnedKernel()
        {
            if (events.onPressKeyReturned == null) return;
            foreach (KeyValuePair<EventOnPressKeyReturned, KeyCode> keyValuePair in events.onPressKeyReturned)
            {
                // With KeyCode.None only KeyStatus.Down is sent. Releases are not reported in this
                // case.
                if (keyValuePair.Value == KeyCode.None)
                {
                    if (Input.anyKeyDown) { try { keyValuePair.Key(KeyStatus.Down); } catch (Exception e) { Debug.LogError(e); } }
                }
                else
                {
                    // If a key goes down and comes up within the same frame, only Down is sent,
                    // because the else-if skips the release check.
                    if      (Input.GetKeyDown(keyValuePair.Value)) { try { keyValuePair.Key(KeyStatus.Down); } catch (Exception e) { Debug.LogError(e); } }
                    else if (Input.GetKeyUp  (keyValuePair.Value)) { try { keyValuePair.Key(KeyStatus.Up  ); } catch (Exception e) { Debug.LogError(e); } }
                }
            }
        }
        /// <summary>
        /// Integer Screen.width and Screen.height are compared with the float fields of the cached
        /// Vector2. Example: a switch from 1920x1080 to 1280x720 calls each listener once with
        /// (1920,1080) and (1280,720), then moves the baseline.
        /// </summary>
        private void OnResolutionChangeKernel()
        {
            if (events.onResolutionChange == null) return;
            if (Screen.width == events.resolution.x && Screen.height == events.resolution.y) return;
            Vector2 rebuild = new Vector2(Screen.width, Screen.height);
            foreach (EventOnResolutionChange delegateEventOnResolutionChange in events.onResolutionChange) { try { delegateEventOnResolutionChange(events.resolution, rebuild); } catch (Exception e) { Debug.LogError(e); } }
            events.resolution = rebuild;
        }
        /// <summary>
        /// Calls the first non-null delegate of the entry, checked in a fixed order. Each Add
        /// overload sets only one, so exactly that delegate runs. The type is Collision when the
        /// wrapper holds a Collision and Trigger otherwise. touched is the other object, taken from
        /// the relevant collider.
        /// </summary>
        private void OnCollisionKernelSubmit(Events.Collide onCollide, XCollision collision, CollideStatus status)
        {
            // The callback is told the kind of this contact and the object it touched, whatever its filters.
            CollideType type = collision.collision != null ? CollideType.Collision : CollideType.Trigger;
            GameObject touched = collision.collision != null ? collision.collision.collider.gameObject : collision.collider.gameObject;
            if (onCollide.delegateEventOnCollide != null) onCollide.delegateEventOnCollide(collision, status);
            else if (onCollide.delegateEventOnCollideTyped != null) onCollide.delegateEventOnCollideTyped(type, collision, status);
            else if (onCollide.delegateEventOnCollideWithGameObject != null) onCollide.delegateEventOnCollideWithGameObject(touched, collision, status);
            else if (onCollide.delegateEventOnCollideWithGameObjectTyped != null) onCollide.delegateEventOnCollideWithGameObjectTyped(touched, type, collision, status);
        }
        /// <summary>
        /// Creates the list if needed so the loop always has something to walk, even with no
        /// collide listener. Each matching entry gets a fresh XCollision around the same Collision.
        /// </summary>
        private void OnCollisionKernel(Collision collision, CollideStatus status)
        {
            if (events.onCollide == null) events.onCollide = new List<Events.Collide>();
            foreach (Events.Collide onCollide in events.onCollide)
            {
                // An entry passes if it has no type filter or its filter is Collision or Both. It
                // must then have no object filter, or its object must be exactly the GameObject
                // that was hit.
                if (!onCollide.hasType || (onCollide.colliderType == CollideType.Collision || onCollide.colliderType == CollideType.Both))
                    if (!onCollide.hasGameObject || onCollide.colliderGameObject == collision.collider.gameObject)
                        OnCollisionKernelSubmit(onCollide, new XCollision(collision), status);
            }
        }
        /// <summary>
        /// Trigger counterpart of OnCollisionKernel. It accepts the Trigger or Both filters and
        /// compares against the other collider's GameObject.
        /// </summary>
        private void OnTriggerKernel(Collider collider, CollideStatus status)
        {
            if (events.onCollide == null) events.onCollide = new List<Events.Collide>();
            foreach (Events.Collide onCollide in events.onCollide)
            {
                if (!onCollide.hasType || (onCollide.colliderType == CollideType.Trigger || onCollide.colliderType == CollideType.Both))
                    if (!onCollide.hasGameObject || onCollide.colliderGameObject == collider.gameObject) 
                        OnCollisionKernelSubmit(onCollide, new XCollision(collider), status);
            }
        }
    /// <summary>
    /// Enter, Stay and Exit map to Start, Stay and Finish. Stay arrives repeatedly for as long as
    /// the contact lasts.
    /// </summary>
    private void OnCollisionEnter(Collision collision) { OnCollisionKernel(collision, CollideStatus.Start  ); }
    private void OnCollisionStay (Collision collision) { OnCollisionKernel(collision, CollideStatus.Stay   ); }
    private void OnCollisionExit (Collision collision) { OnCollisionKernel(collision, CollideStatus.Finish ); }
    private void OnTriggerEnter  (Collider  collider ) { OnTriggerKernel  (collider,  CollideStatus.Start  ); }
    private void OnTriggerStay   (Collider  collider ) { OnTriggerKernel  (collider,  CollideStatus.Stay   ); }
    private void OnTriggerExit   (Collider  collider ) { OnTriggerKernel  (collider,  CollideStatus.Finish ); }
    /// <summary>
    /// Runs the given delegates immediately in argument order, logging any that throw and
    /// continuing with the next.
    /// </summary>
    public void Call(params EventCall[] calls) { foreach(EventCall _delegate in calls) { try { _delegate(); } catch (Exception e) { Debug.LogError(e); } } }
    /// <summary>
    /// The list is read only once, in Awake after OnInitialize. Anything registered later never
    /// runs.
    /// </summary>
    public void AddEventOnAwake            (EventOnAwake            _delegate) { if (events.onAwake            == null) events.onAwake            = new List<EventOnAwake            >(); events.onAwake           .Add(_delegate); }
    /// <summary>
    /// The list is read only once, in Start. Later registrations never run.
    /// </summary>
    public void AddEventOnStart            (EventOnStart            _delegate) { if (events.onStart            == null) events.onStart            = new List<EventOnStart            >(); events.onStart           .Add(_delegate); }
    /// <summary>
    /// The delegate is the dictionary key, so each delegate can be registered for a delayed start
    /// only once.
    /// </summary>
    public void AddEventOnStart            (EventOnStartDelayed     _delegate, float delay) { if (events.onStartDelayed == null) events.onStartDelayed = new Dictionary<EventOnStartDelayed, float> (); events.onStartDelayed.Add(_delegate, delay); }
    /// <summary>
    /// The returned IEnumerator is handed to StartCoroutine in Start. It runs on this component and
    /// stops if this object is destroyed or deactivated.
    /// </summary>
    public void AddEventOnStart            (EventOnStartIE          _delegate, bool coroutine) { if (events.onStartIE          == null) events.onStartIE          = new List<EventOnStartIE          >(); events.onStartIE         .Add(_delegate); }
    public void AddEventOnUpdate           (EventOnUpdate           _delegate) { if (events.onUpdate           == null) events.onUpdate           = new List<EventOnUpdate           >(); events.onUpdate          .Add(_delegate); }
    /// <summary>
    /// current starts at 0, so the first call comes once delay seconds of frame time have
    /// accumulated.
    /// </summary>
    public void AddEventOnUpdate           (EventOnUpdateTimed      _delegate, float delay) { if (events.onUpdateTimed     == null) events.onUpdateTimed     = new List<Events.UpdateTimed      >(); events.onUpdateTimed.Add(new Events.UpdateTimed() { delay = delay, delegateEventOnUpdateTimed = _delegate }); }
        /// <summary>
        /// All AddEventOnCollide overloads end here and share the one onCollide list.
        /// </summary>
        private void AddEventOnCollideKernel(Events.Collide collide) { if (events.onCollide == null) events.onCollide = new List<Events.Collide>(); events.onCollide.Add(collide); }
    /// <summary>
    /// With no type or object filter, this listener hears every collision and trigger in all three
    /// phases.
    /// </summary>
    public void AddEventOnCollide          (EventOnCollide          _delegate) { Events.Collide collide = new Events.Collide() { delegateEventOnCollide = _delegate }; AddEventOnCollideKernel(collide); }
    public void AddEventOnCollide          (EventOnCollideTyped     _delegate) { Events.Collide collide = new Events.Collide() { delegateEventOnCollideTyped = _delegate }; AddEventOnCollideKernel(collide); }
    public void AddEventOnCollide          (EventOnCollideWithGameObject _delegate) { Events.Collide collide = new Events.Collide() { delegateEventOnCollideWithGameObject = _delegate }; AddEventOnCollideKernel(collide); }
    public void AddEventOnCollide          (EventOnCollideWithGameObjectTyped _delegate) { Events.Collide collide = new Events.Collide() { delegateEventOnCollideWithGameObjectTyped = _delegate }; AddEventOnCollideKernel(collide); }
    /// <summary>
    /// Type filter: Both accepts collisions and triggers, while Collision or Trigger accepts only
    /// that kind.
    /// </summary>
    public void AddEventOnCollide          (EventOnCollide          _delegate, CollideType type) { Events.Collide collide = new Events.Collide() { delegateEventOnCollide = _delegate, hasType = true, colliderType = type }; AddEventOnCollideKernel(collide); }
    public void AddEventOnCollide          (EventOnCollideTyped     _delegate, CollideType type) { Events.Collide collide = new Events.Collide() { delegateEventOnCollideTyped = _delegate, hasType = true, colliderType = type }; AddEventOnCollideKernel(collide); }
    public void AddEventOnCollide          (EventOnCollideWithGameObject _delegate, CollideType type) { Events.Collide collide = new Events.Collide() { delegateEventOnCollideWithGameObject = _delegate, hasType = true, colliderType = type }; AddEventOnCollideKernel(collide); }
    public void AddEventOnCollide          (EventOnCollideWithGameObjectTyped _delegate, CollideType type) { Events.Collide collide = new Events.Collide() { delegateEventOnCollideWithGameObjectTyped = _delegate, hasType = true, colliderType = type }; AddEventOnCollideKernel(collide); }
    /// <summary>
    /// Object filter: the listener fires only when the other collider's GameObject is this exact
    /// object.
    /// </summary>
    public void AddEventOnCollide          (EventOnCollide          _delegate, GameObject colliderGameObject) { Events.Collide collide = new Events.Collide() { delegateEventOnCollide = _delegate, hasGameObject = true, colliderGameObject = colliderGameObject }; AddEventOnCollideKernel(collide); }
    public void AddEventOnCollide          (EventOnCollideTyped     _delegate, GameObject colliderGameObject) { Events.Collide collide = new Events.Collide() { delegateEventOnCollideTyped = _delegate, hasGameObject = true, colliderGameObject = colliderGameObject }; AddEventOnCollideKernel(collide); }
    public void AddEventOnCollide          (EventOnCollideWithGameObject _delegate, GameObject colliderGameObject) { Events.Collide collide = new Events.Collide() { delegateEventOnCollideWithGameObject = _delegate, hasGameObject = true, colliderGameObject = colliderGameObject }; AddEventOnCollideKernel(collide); }
    public void AddEventOnCollide          (EventOnCollideWithGameObjectTyped _delegate, GameObject colliderGameObject) { Events.Collide collide = new Events.Collide() { delegateEventOnCollideWithGameObjectTyped = _delegate, hasGameObject = true, colliderGameObject = colliderGameObject }; AddEventOnCollideKernel(collide); }
    /// <summary>
    /// Both the type filter and the object filter must pass.
    /// </summary>
    public void AddEventOnCollide          (EventOnCollide          _delegate, GameObject colliderGameObject, CollideType type) { Events.Collide collide = new Events.Collide() { delegateEventOnCollide = _delegate, hasType = true, colliderType = type, hasGameObject = true, colliderGameObject = colliderGameObject }; AddEventOnCollideKernel(collide); }
    public void AddEventOnCollide          (EventOnCollideTyped     _delegate, GameObject colliderGameObject, CollideType type) { Events.Collide collide = new Events.Collide() { delegateEventOnCollideTyped = _delegate, hasType = true, colliderType = type, hasGameObject = true, colliderGameObject = colliderGameObject }; AddEventOnCollideKernel(collide); }
    public void AddEventOnCollide          (EventOnCollideWithGameObject _delegate, GameObject colliderGameObject, CollideType type) { Events.Collide collide = new Events.Collide() { delegateEventOnCollideWithGameObject = _delegate, hasType = true, colliderType = type, hasGameObject = true, colliderGameObject = colliderGameObject }; AddEventOnCollideKernel(collide); }
    public void AddEventOnCollide          (EventOnCollideWithGameObjectTyped _delegate, GameObject colliderGameObject, CollideType type) { Events.Collide collide = new Events.Collide() { delegateEventOnCollideWithGameObjectTyped = _delegate, hasType = true, colliderType = type, hasGameObject = true, colliderGameObject = colliderGameObject }; AddEventOnCollideKernel(collide); }
    public void AddEventOnResolutionChange (EventOnResolutionChange _delegate) { if (events.onResolutionChange == null) events.onResolutionChange = new List<EventOnResolutionChange>(); events.onResolutionChange.Add(_delegate); }
    public void AddEventOnMove             (EventOnMove             _delegate) { if (events.onMove             == null) events.onMove             = new List<EventOnMove             >(); events.onMove            .Add(_delegate); }
    /// <summary>
    /// Chosen by its EventOnRotate argument, this overload registers into the Euler rotation list.
    /// The next overload fills the quaternion list.
    /// </summary>
    public void AddEventOnMove             (EventOnRotate           _delegate) { if (events.onRotate           == null) events.onRotate           = new List<EventOnRotate           >(); events.onRotate          .Add(_delegate); }
    public void AddEventOnMove             (EventOnRotateQuaternion _delegate) { if (events.onRotateQuaternion == null) events.onRotateQuaternion = new List<EventOnRotateQuaternion >(); events.onRotateQuaternion.Add(_delegate); }
    /// <summary>
    /// Registers with KeyCode.None, which the kernel treats as any key. Registering the same
    /// delegate again throws, because it is the dictionary key.
    /// </summary>
    public void AddEventOnPressKey         (EventOnPressKey         _delegate) { if (events.onPressKey         == null) events.onPressKey         = new Dictionary<EventOnPressKey, KeyCode> (); events.onPressKey        .Add(_delegate, KeyCode.None); }
    public void AddEventOnPressKey         (EventOnPressKey         _delegate, KeyCode keyCode) { if (events.onPressKey == null) events.onPressKey = new Dictionary<EventOnPressKey, KeyCode>(); events.onPressKey.Add(_delegate, keyCode); }
    /// <summary>
    /// Status-reporting variant with no key given. For this one, presses are reported but releases
    /// are not.
    /// </summary>
    public void AddEventOnPressKey         (EventOnPressKeyReturned _delegate) { if (events.onPressKeyReturned == null) events.onPressKeyReturned = new Dictionary<EventOnPressKeyReturned, KeyCode> (); events.onPressKeyReturned.Add(_delegate, KeyCode.None); }
    public void AddEventOnPressKey         (EventOnPressKeyReturned _delegate, KeyCode keyCode) { if (events.onPressKeyReturned == null) events.onPressKeyReturned = new Dictionary<EventOnPressKeyReturned, KeyCode>(); events.onPressKeyReturned.Add(_delegate, keyCode); }
    /// <summary>
    /// A listener added after OnEnable has run hears only later enable and disable changes.
    /// </summary>
    public void AddEventOnStatusChange     (EventOnStatusChange     _delegate) { if (events.onStatusChange     == null) events.onStatusChange     = new List<EventOnStatusChange     >(); events.onStatusChange    .Add(_delegate); }
}
