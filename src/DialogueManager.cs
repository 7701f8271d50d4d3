/*
 * Sequences dialogue steps through a linked queue. Steps are added with push, pushf or insert;
 * init or start takes the first one and calls its start, and each step calls next when it
 * finishes. next fires the step's close event and starts the following one. While a step is
 * current, hasStarted blocks push, init and start, and FixedUpdate forwards every physics tick to
 * that step's update. When the queue runs dry, next clears the cutscene flag and resets the
 * camera, unless a caller asked to keep either.
 */
using System.Collections.Generic;
using UnityEngine;

public class DialogueManager : MonoBehaviour
{
    public DialogueBox prefab;
    public DialogueBox dynamicPrefab;
    public DialogueBoxAnswer answerPrefab;

    public GameObject parentObject;
    public GameObject answerParentObject;

    public DialogueAction currentAction;
    public DialogueVoiceObject dialogueVoice;

    public ItemShopBox shopPrefab;
    public MenuButtonPrompt menuButtonPrompt;

    public static int textPadding = 90;
    public static float tailPadding = 64.0f;

    public static Vector2 textTopLeft = new Vector2(30, -30);

    public ObjectPooler pooledPrefabs;
    public ObjectPooler pooledDynamicPrefabs;
    public ObjectPooler pooledAnswerObjects;

    public string speaker = string.Empty;

    public int select = 0;
    public int choices = 1;

    public bool resetCameraOnEnd = true;

    /// <summary>
    /// The front is the next step to run; insert puts steps ahead of everything already waiting.
    /// </summary>
    private LinkedList<DialogueAction> queue = new LinkedList<DialogueAction>();
    private bool hasStarted = false;

    void Start()
    {
        pooledPrefabs = new ObjectPooler(prefab.gameObject, 1, parentObject.transform);
        pooledDynamicPrefabs = new ObjectPooler(dynamicPrefab.gameObject, 1, parentObject.transform);
        pooledAnswerObjects = new ObjectPooler(answerPrefab.gameObject, 1, answerParentObject.transform);

        menuButtonPrompt.GetComponent<CanvasGroup>().alpha = 0;
    }

    public void push(DialogueAction item)
    {
        // Ignored while a step is running; pushf below queues regardless.
        if (hasStarted) return;
        item.manager = this;
        queue.AddLast(item);
    }

    public void pushf(DialogueAction item)
    {
        item.manager = this;
        queue.AddLast(item);
    }

    public void insert(DialogueAction item)
    {
        item.manager = this;
        // Several inserts run in reverse call order: inserting A then B leaves B at the front.
        queue.AddFirst(item);
    }

    public void init()
    {
        if (hasStarted) return;
        dialogueVoice = null;
        speaker = null;
        start();
    }

    public bool start()
    {
        if (hasStarted) return false;
        // Each start marks a cutscene and resets the cursor to 0 of 1 choice, so every step begins
        // from these defaults.
        MainScr.sys_cutscene = 1;
        select = 0;
        choices = 1;
        if (queue.Count > 0)
        {
            currentAction = queue.First.Value;
            queue.RemoveFirst();
            // A null entry is still removed but reports false, leaving later entries waiting.
            if (currentAction != null)
            {
                hasStarted = true;
                currentAction.start();
                return true;
            }
        }
        return false;
    }

    public void next(bool keepCutsceneState = false, bool skipCloseEvent = false)
    {
        menuButtonPrompt.Hide();
        if (currentAction != null && !skipCloseEvent)
        {
            currentAction.onClosed();
        }
        currentAction = null;
        MainScr.sys_cutscene = 1;
        // hasStarted is cleared first so the start call below is not refused.
        hasStarted = false;
        // The cutscene ends only when nothing was started and nothing is left. If resetCameraOnEnd
        // is false, the camera reset is skipped once and the flag is then restored to true.
        if (!start() && queue.Count == 0 && !keepCutsceneState)
        {
            MainScr.sys_cutscene = 0;
            if (resetCameraOnEnd)
            {
                MainScr.CameraScript2D.ResetCameraSpeed();
                MainScr.CameraScript2D.ResetCameraZoom();
                MainScr.CameraScript2D.ResetCameraTarget();
            }
            else {
                resetCameraOnEnd = true;
            }
        }
    }

    void FixedUpdate()
    {
        if (currentAction != null)
        {
            currentAction.update();
        }
    }

    public void EndDialogue(bool keepCutsceneState = false, bool skipCloseEvent = false)
    {
        if (currentAction is DialogueText)
        {
            DialogueText d = (DialogueText)currentAction;
            Destroy(d.currentBox.gameObject);

            if (d.currentAnswerBox != null)
            {
                d.currentAnswerBox.Unload();
                d.currentAnswerBox.gameObject.SetActive(false);
                d.currentAnswerBox = null;
                d.currentBox = null;
            }
        }
        if (currentAction != null && !skipCloseEvent)
        {
            currentAction.onClosed();
        }
        // The queue is emptied after the close event and before next so nothing starts after the forced end.
        queue.Clear();
        // skipCloseEvent is passed as true so next does not fire onClosed a second time.
        next(keepCutsceneState, true);
    }

    public bool IsInactive
    {
        get { return queue.Count == 0 && currentAction == null; }
    }

    public bool IsActive
    {
        get { return queue.Count != 0 || currentAction != null; }
    }

    public bool IsShop
    {
        get {
            if (currentAction != null && currentAction.dialogueType == DialogueAction.DialogueType.Shop)
                return true;
            return false;
        }
    }

    public bool IsLevelUp
    {
        get {
            if (currentAction != null && currentAction.dialogueType == DialogueAction.DialogueType.LevelUp)
                return true;
            return false;
        }
    }

    public string GetDebugInfo()
    {
        // Reports, space separated, whether the queue is empty, whether there is no current step,
        // the cutscene value and hasStarted. After a finished dialogue this gives "True True 0
        // False".
        string output = string.Format("{0} {1} {2} {3}", 
            queue.Count == 0, currentAction == null, MainScr.sys_cutscene, hasStarted);
        return output;
    }
}
