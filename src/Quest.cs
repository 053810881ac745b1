/*
 * Base for quests. It holds display texts, media and rewards, plus a state that moves from None to
 * Accepted to Active, then to Completed or Failed, through Accept, Begin, Complete and Fail. Each
 * transition calls a virtual hook for subclasses and then sends a matching message up the
 * hierarchy. Begin acts only from None or Accepted, and Complete and Fail only from Active, so
 * repeated calls are ignored. Accept and Cancel set the state unconditionally. Player data is read
 * through Controller.sharedController.
 */
using UnityEngine;

[RequireComponent(typeof(ResourceRef))]
public class Quest : MonoBehaviour {

	public enum State{
		None = 0,
		Accepted = 1,
		Active = 2,
		Completed = 3,
		Failed = 4,
		Disposed = 5
	}
	
	public static bool IsCompleted(string questID){
		return false;
	}
	
	public static bool CanStart(string questID, string requiredQuest){
		return false;
	}
	
	[HideInInspector]
	public string title = string.Empty;
	[HideInInspector]
	public string description = string.Empty;
	[HideInInspector]
	public string task = string.Empty;
	[HideInInspector]
	public Texture actor;
	[HideInInspector]
	public Texture descriptionSlide;
	[HideInInspector]
	public AudioClip descriptionMusic;
	[HideInInspector]
	public AudioClip music;
	
	[HideInInspector]
	public string failMessage = string.Empty;
	[HideInInspector]
	public Texture failSlide;
	[HideInInspector]
	public AudioClip failMusic;
	
	[HideInInspector]
	public string completeMessage = string.Empty;
	[HideInInspector]
	public Texture completeActor;
	[HideInInspector]
	public Texture completeSlide;
	[HideInInspector]
	public AudioClip completeMusic;
	
	public string nextQuest;
	public int points = 0;
	public bool mandatory = false;
	
	protected Transform _transform;
	
	private State _state = State.None;
	
	protected CameraOperator oper;
	
	protected Controller controller{
		get{
			return Controller.sharedController;
		}
	}
	
	protected Ship ship{
		get{
			return controller.ship;
		}
	}
	
	protected Port port{
		get{
			return controller.port;
		}
	}
	
	protected Hold hold{
		get{
			return controller.hold;
		}
	}
	
	public State state{
		get{
			return _state;
		}
	}
	
	protected virtual void Start(){
		useGUILayout = false;
		_transform = transform;
		// Needs a main camera carrying a CameraOperator; subclasses use oper to move the view.
		oper = Camera.main.GetComponent<CameraOperator>();
	}
	
	protected virtual void OnDrawGizmos(){
	}
	
	public virtual void ShipCrushed(ref bool restart){
		// restart is left unchanged; the delayed Fail only acts if the quest is still active after
		// 3 seconds.
		Invoke("Fail", 3);
	}
	
	public virtual void PortEntered(){
		print("Port entered " + port.title);
	}
	
	public void Begin(){
		// Repeated triggers on an active quest do nothing, so music and the QuestBegin message are
		// not replayed.
		if(_state == State.None || _state == State.Accepted){
			print("Quest begin");
			_state = State.Active;
			OnBegin();
			SendMessageUpwards("QuestBegin", this, SendMessageOptions.DontRequireReceiver);
		}
	}
	
	public void Accept(){
		print("Quest accept " + title);
		// Save runs last, so subclasses that call Begin inside OnAccepted are saved already
		// Active, with their pointer created.
		_state = State.Accepted;
		OnAccepted(controller);
		SendMessageUpwards("QuestAccepted", this, SendMessageOptions.DontRequireReceiver);
		CreatePointer();
		controller.Save();
	}
	
	public void Reset(){
		controller.ResetQuest(this);
	}
	
	public void DestroyQuest(){
		controller.DestroyQuest(this);
	}
	
	protected virtual void CreatePointer(){
		// Parented to the quest so it follows this object and goes away when the quest object is
		// destroyed.
		QuestPointer pointer = (QuestPointer)Instantiate(World.sharedWorld.questPointerSource, transform.position, transform.rotation);
		pointer.transform.parent = transform;
	}

	
	public void Cancel(){
		print("Quest cancel");
		_state = State.None;
		OnCanceled();
		SendMessageUpwards("QuestCanceled", this, SendMessageOptions.DontRequireReceiver);
	}
	
	public void Complete(){
		if(_state == State.Active){
			print("Quest complete " + title);
			_state = State.Completed;
			OnCompleted();
			SendMessageUpwards("QuestCompleted", this, SendMessageOptions.DontRequireReceiver);
		}
	}
	
	public void Fail(){
		if(_state == State.Active){
			print("Quest fail" + title);
			_state = State.Failed;
			OnFailed();
			SendMessageUpwards("QuestFailed", this, SendMessageOptions.DontRequireReceiver);
		}
	}
	//virtual functions
	
	protected virtual void OnBegin(){
		// Unity's bool conversion skips playback when no clip is assigned.
		if(music){
			Music.PlayMusic(music);
		}
	}
	
	protected virtual void OnAccepted (Controller controller){
	}
	
	protected virtual void OnCanceled(){
	}
	
	protected virtual void OnCompleted(){
		if(completeMusic){
			Music.PlayMusic(completeMusic);
		}
	}
	
	protected virtual void OnFailed(){
		if(failMusic){
			Music.PlayMusic(failMusic);
		}
	}
	
	//coding and decoding
	public virtual void OnEncode(Coder2 coder){
	}
	
	public virtual void OnDecode(Coder2 coder){
	}
	
	
}
