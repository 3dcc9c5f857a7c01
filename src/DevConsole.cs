/*
 * An in-game developer console that runs typed commands, records log lines and lets the user
 * filter them by tag. It maps lowercase command names to callbacks, parses each confirmed input
 * line into a name and space-separated arguments, and keeps a linked-list history for Up/Down
 * recall. Each logged line is drawn in the scrollable text field and kept in logEntries, which tag
 * filtering rebuilds the display from. Start measures the scene layout once as unscaled offsets,
 * then applies font size, UI scale, height and visibility in that order, because each later step
 * reads fields the earlier one writes. Update polls canvas size, both drag bars and the
 * Enter/Tab/arrow keys, and fires the initialized callback once the text field reports ready.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The developer console singleton object that contains most functionality.
/// </summary>
public class DevConsole : MonoBehaviour
{
    /// <summary>
    /// Set to 1 in Awake and decremented only by ScrollableTextFieldInitialized, so IsInitialized
    /// and the one-shot initializedCallback in Update wait for that single event.
    /// </summary>
    private int itemsLeftToInitialize;
    /// <summary>
    /// Read by Start to choose the initial state, and by SetOpacityImpl to decide whether a new
    /// opacity is applied to the canvas group right away.
    /// </summary>
    public bool isVisible;
    // Scale of the UI elements.
    public float UIScale;
    /// <summary>
    /// Alpha given to the canvas group while visible; SetOpacityImpl refuses values below 0.1.
    /// </summary>
    public float opacity;
    /// <summary>
    /// Console height as a fraction of the reference height, applied once in Start through
    /// SetHeightImpl, which clamps it.
    /// </summary>
    public float defaultHeight;
    /// <summary>
    /// Unscaled size; text elements receive UIScale * fontSize, truncated to int for Text
    /// components, e.g. 1.5 * 14 = 21.
    /// </summary>
    public float fontSize;
    public Font font;
    public Color defaultFontColor;
    /// <summary>
    /// Number of wrapped lines the completion text may fill before applyCompletion stops adding
    /// names and ends the list with "...".
    /// </summary>
    public int maxCompletionLines;
    public int maxCommandHistory;
    /// <summary>
    /// Keys are always lowercase because RegisterCommandImpl lowercases them, and onCommandConfirm
    /// lowercases the first token before the lookup.
    /// </summary>
    private Dictionary<string, CommandCallback> commands;
    private InitializedCallback initializedCallback;
    private MinimizedCallback minimizedCallback;
    /// <summary>
    /// args is null and numArgs is 0 when the input line held only the command name.
    /// </summary>
    public delegate void CommandCallback(string cmd, int numArgs, string[] args);
    public delegate void InitializedCallback();
    public delegate void MinimizedCallback();
    //Canvas size.
    private float canvasWidth;
    private float canvasHeight;
    /// <summary>
    /// RectTransform of this object; Update compares its rect every frame, and the tag frame drag
    /// bar moves its anchoredPosition.y.
    /// </summary>
    private RectTransform canvas;
    [SerializeField]
    private RectTransform bgPanel;
    [SerializeField]
    private RectTransform bgPanelDragBar;
    [SerializeField]
    private RectTransform bgPanelDragBarPressArea;
    [SerializeField]
    private RectTransform tagFramePanelDragBarPressArea;
    [SerializeField]
    private RectTransform logPanel;
    [SerializeField]
    private RectTransform inputPanel;
    [SerializeField]
    private RectTransform tagFilterInputPanel;
    [SerializeField]
    private RectTransform tagFilterFramePanel;
    [SerializeField]
    private RectTransform allFilterFramePanel;
    [SerializeField]
    private RectTransform allFilterInputPanel;
    [SerializeField]
    private RectTransform tagLabel;
    [SerializeField]
    private Text tagLabelText;
    [SerializeField]
    private RectTransform allLabel;
    [SerializeField]
    private Text allLabelText;
    [SerializeField]
    private RectTransform closeButton;
    [SerializeField]
    private RectTransform enterButton;
    [SerializeField]
    private RectTransform tabButton;
    [SerializeField]
    private RectTransform upButton;
    [SerializeField]
    private RectTransform downButton;
    [SerializeField]
    private RectTransform commandInputField;
    [SerializeField]
    private Text commandInputFieldText;
    [SerializeField]
    private InputField commandInputFieldIF;
    [SerializeField]
    private RectTransform tagInputField;
    [SerializeField]
    private Text tagInputFieldPlaceholder;
    [SerializeField]
    private Text tagInputFieldText;
    [SerializeField]
    private RectTransform allInputField;
    [SerializeField]
    private Text allInputFieldPlaceholder;
    [SerializeField]
    private Text allInputFieldText;
    [SerializeField]
    private RectTransform scrollableTextField;
    [SerializeField]
    private ScrollableTextField scrollableTextFieldScript;
    [SerializeField]
    private RectTransform scrollbar;
    [SerializeField]
    private RectTransform clearButton;
    [SerializeField]
    private RectTransform completionPanel;
    [SerializeField]
    private Text completionText;
    [SerializeField]
    private RectTransform completionTextTransform;
    [SerializeField]
    private ContentSizeFitter completionFitter;
    [SerializeField]
    private RectTransform clearTagButton;
    /// <summary>
    /// SetVisibleImpl switches alpha, raycast blocking and interactivity together, so the console
    /// is hidden by making it transparent and inert, not by deactivating it.
    /// </summary>
    private CanvasGroup canvasGroup;
    // We need the y-resolution out of CanvasScaler so make this a member.
    private float referenceResolutionY;
    // For drag/resizing.
    private bool dragBarIsPressed;
    /// <summary>
    /// Mouse y in screen pixels when the drag bar was pressed; Update measures the drag distance
    /// from it.
    /// </summary>
    private float dragBarPressedAtMouseY;
    /// <summary>
    /// Drag bar y divided by the reference height at press time, so Update can compute the new
    /// height as 1 - (this + mouse delta ratio).
    /// </summary>
    private float pointerDownAtDragBarY;
    private bool tagFrameDragBarIsPressed;
    /// <summary>
    /// Mouse y at the moment the tag frame drag bar was pressed.
    /// </summary>
    private float tagFrameDragBarPressedAtMouseY;
    private float tagFramePointerDownAtDragBarY;
    /// <summary>
    /// Canvas anchoredPosition.y captured at that press; Update adds the scaled mouse delta to it
    /// to move the whole console.
    /// </summary>
    private float devConsolePositionY;
    // Constant offset. That is, the difference between the Y position of the background panel and the drag bar.
    private float dragBarPanelOffsetY;
    // The offset between the drag bar's transform's anchoredPosition.y and the pressing area's transform's anchoredPosition.y.
    private float dragBarPressAreaOffsetY;
    /// <summary>
    /// Values named initial* are measured in Start from the scene layout and multiplied by the
    /// current UIScale in SetUIScaleImpl.
    /// </summary>
    private float initialDragBarPanelOffsetY;
    private float initialDragBarHeight;
    private float initialPressAreaHeight;
    // Input panel with the enter button.
    private float initialInputPanelOffset;
    /// <summary>
    /// Scaled offset of the input panel from the drag bar y; SetHeightImpl and SetUIScaleImpl both
    /// add it to the drag bar position.
    /// </summary>
    private float inputPanelOffset;
    private float inputPanelHeight;
    private float initialInputPanelHeight;
    // The log panel, serving as the background for the scrollable text field.
    private float initialLogPanelY;
    /// <summary>
    /// Scaled gap kept between the bottom of the log panel and the drag bar; SetHeightImpl clamps
    /// the drag bar so that the log panel height computed from this gap never goes below zero.
    /// </summary>
    private float logPanelBottomOffset;
    private float initialLogPanelBottomOffset;
    private float initialTopMargin;
    private float initialTopBarHeight;
    // The offset of the tag filter label from the top.
    private float initialLabelOffset;
    // The close button.
    private float initialCloseButtonSize;
    private float initialCloseButtonOffsetY;
    private float initialCloseButtonOffsetX;
    // The width of the right region that holds the close button and the clear button.
    private float topRightButtonAreaWidth;
    // For calculating a right margin for the log entries.
    private float initialLogEntryRightMargin;
    // For the tag filter panel.
    private float filterPanelLabelWidth;
    // The distance between the tag label and the tag input panel.
    private float tagLabelOffset;
    // THe distance between the 'all' label and the tag input panel. For partial filtering when 'tag' panel doesn't cover the entire width.
    private float allLabelOffset;
    // The initial width of the label.
    private float initialFilterLabelWidth;
    private float initialFilterLabelHeight;
    // The initial font size of the tag filter label.
    private float initialFilterLabelFontSize;
    // Offset of the command input field from the input panel.
    private float commandInputFieldOffset;
    // For input fields, we need a margin on the sides.
    private float initialInputFieldMarginX;
    private float initialInputFieldHeight;
    // The filter field.
    private float initialFilterFieldOffsetY;
    /// <summary>
    /// Scaled vertical offset of the filter input fields, measured from the reference-resolution
    /// top edge.
    /// </summary>
    private float filterFieldOffsetY;
    // Extreme bottom left corner of scrollable text field.
    private float initialLogFieldMargin;
    private float initialLogFieldOffsetY;
    /// <summary>
    /// Scaled inset of the scrollable text field inside the log panel, applied on both sides of its
    /// height.
    /// </summary>
    private float logFieldMargin;
    /// <summary>
    /// Scaled offset of the scrollable text field's y from the bottom of the log panel.
    /// </summary>
    private float logFieldOffsetY;
    // Scrollbar.
    private float initialScrollbarMargin;
    /// <summary>
    /// Scaled margin at each end of the scrollbar; the scrollbar's sizeDelta.x carries its length
    /// along the log panel height and sizeDelta.y its thickness.
    /// </summary>
    private float scrollbarMargin;
    private float initialScrollbarOffsetX;
    private float initialScrollbarWidth;
    // Clear button.
    private float initialClearButtonOffsetY;
    private float initialClearButtonOffsetX;
    private float initialCompletionPanelOffsetY;
    /// <summary>
    /// Scaled offset of the completion panel from the drag bar y, so completions follow the drag
    /// bar when the height changes.
    /// </summary>
    private float completionPanelOffsetY;
    // Clear tag button.
    private float initialClearTagButtonOffsetX;
    private float initialClearTagButtonOffsetY;
    /// <summary>
    /// Scaled position of the clear-tag button relative to the right edge of the tag input panel.
    /// </summary>
    private float clearTagButtonOffsetX;
    private float clearTagButtonOffsetY;
    /// <summary>
    /// Every logged entry in logging order; filtering rebuilds only the display, and ClearImpl is
    /// the only place that empties this list.
    /// </summary>
    private List<DevConsoleLogEntry> logEntries;
    /// <summary>
    /// Increasing number stamped on each entry so entries gathered from a tag-sorted copy can be
    /// put back in logging order.
    /// </summary>
    private long logEntrySequence;
    /// <summary>
    /// Used to sort a copy of logEntries for BinarySearch; FilterTagImpl relies on that order
    /// keeping entries with the same tag next to each other.
    /// </summary>
    private DevConsoleLogTagComparer tagComparer;
    private DevConsoleLogSeqComparer seqComparer;
    /// <summary>
    /// Text that Tab writes into the command field; null whenever no completion is shown.
    /// </summary>
    private string currentCompletionCommand;
    /// <summary>
    /// Set on each frame where Enter is not held from the command field's focus, so Enter runs
    /// onCommandConfirm only if the field was focused on an earlier frame; cleared right after
    /// firing.
    /// </summary>
    private bool isAllowEnter;
    /// <summary>
    /// Each non-empty confirmed input is appended; commandHistoryNode marks the entry that Up will
    /// show next.
    /// </summary>
    private LinkedList<string> commandHistory;
    private LinkedListNode<string> commandHistoryNode;
    /// <summary>
    /// Fetched in Start from the tag input field object; onClearTag uses it.
    /// </summary>
    private InputField tagInputFieldIF;

    /// <summary>
    /// The name is lowercased, so "List" and "list" are the same command; registering an existing
    /// name replaces its callback.
    /// </summary>
    public void RegisterCommand(string cmd, CommandCallback cb)
    {
        RegisterCommandImpl(cmd, cb);
    }
    /// <summary>
    /// The name is looked up as given, without lowercasing, so it must be passed in lowercase to
    /// match a registered command.
    /// </summary>
    public void UnregisterCommand(string cmd)
    {
        UnregisterCommandImpl(cmd);
    }
    /// <summary>
    /// Built-in commands are registered again right after the clear, so they remain available.
    /// </summary>
    public void UnregisterAllCommands()
    {
        UnregisterAllCommandsImpl();
    }
    /// <summary>
    /// Untagged entries are stored with an empty tag and shown without one.
    /// </summary>
    public void Log(string text)
    {
        LogImpl(null, text, defaultFontColor, defaultFontColor);
    }
    public void Log(string tag, string text)
    {
        LogImpl(tag, text, defaultFontColor, defaultFontColor);
    }
    public void Log(string tag, string text, Color tagColor, Color textColor)
    {
        LogImpl(tag, text, tagColor, textColor);
    }
    /// <summary>
    /// Taken from the scrollable text field rather than logEntries, so it returns what that field
    /// currently holds, which after FilterTag may be only the matching entries.
    /// </summary>
    public string GetLogText()
    {
        return GetLogTextImpl();
    }
    public void SetVisible(bool isVisible)
    {
        SetVisibleImpl(isVisible);
    }
    /// <summary>
    /// Empties the command field and gives it focus.
    /// </summary>
    public void ActivateCommandInput()
    {
        commandInputFieldIF.text = string.Empty;
        commandInputFieldIF.ActivateInputField();
    }
    /// <summary>
    /// height is a fraction of the reference height, clamped inside SetHeightImpl.
    /// </summary>
    public void SetHeight(float height)
    {
        SetHeightImpl(height);
    }
    public void SetOpacity(float opacity)
    {
        SetOpacityImpl(opacity);
    }
    public void SetFontSize(float fontSize)
    {
        SetFontSizeImpl(fontSize);
    }
    public void FilterTag(string tag)
    {
        FilterTagImpl(tag);
    }
    public void Clear()
    {
        ClearImpl();
    }
    /// <summary>
    /// Keeps the list free of duplicates; onCommandValueChange strips a blocked character when it
    /// is the last one typed.
    /// </summary>
    public void RegisterBlockedChar(char c)
    {
        if (!blockedChars.Contains(c))
        {
            blockedChars.Add(c);
        }
    }
    /// <summary>
    /// Removes the first occurrence; a character that was never registered is ignored.
    /// </summary>
    public void UnregisterBlockedChar(char c)
    {
        blockedChars.Remove(c);
    }
    /// <summary>
    /// True once the scrollable text field has reported its initialization.
    /// </summary>
    public bool IsInitialized()
    {
        return itemsLeftToInitialize <= 0;
    }
    /// <summary>
    /// Only one callback is kept and a new one replaces the old; Update calls it once when
    /// initialization is complete and then drops it, so registering after initialization makes it
    /// fire on the next frame.
    /// </summary>
    public void RegisterInitializedCallback(InitializedCallback cb)
    {
        initializedCallback = cb;
    }
    /// <summary>
    /// Only one callback is kept; SetVisibleImpl calls it on every hide, including the hide Start
    /// performs when isVisible begins false.
    /// </summary>
    public void RegisterMinimizedCallback(MinimizedCallback cb)
    {
        minimizedCallback = cb;
    }
    /// <summary>
    /// Empties the tag filter field and refocuses it.
    /// </summary>
    public void onClearTag()
    {
        tagInputFieldIF.text = string.Empty;
        tagInputFieldIF.ActivateInputField();
    }
    /// <summary>
    /// Replaces the whole input with the completion and puts the caret at its end; does nothing
    /// while no completion is shown.
    /// </summary>
    public void onCommandTab()
    {
        if (currentCompletionCommand != null)
        {
            commandInputFieldIF.text = currentCompletionCommand;
            commandInputFieldIF.caretPosition = commandInputFieldIF.text.Length;
        }
    }
    /// <summary>
    /// Shows the current history entry, then steps one entry back; at the oldest entry the node
    /// stays put. With history a, b, c and the node at c, Up shows c, then b, then a, then a again.
    /// </summary>
    public void onCommandUp()
    {
        if (commandHistoryNode != null)
        {
            commandInputFieldIF.text = commandHistoryNode.Value;
            commandInputFieldIF.caretPosition = commandInputFieldIF.text.Length;
            // Unity5's InputField has some quirk where when you press up/down, after changing 'caretPosition', the InputField
            // forces internal state to select text.This toggling of OnDisable() and OnEnable() is for deselecting the text.
            if (Application.unityVersion[0] == '4')
            {
                // Update re-enables and refocuses the field on the next frame when it finds it
                // disabled.
                commandInputFieldIF.enabled = false;
            }
            if (commandHistoryNode.Previous != null)
            {
                commandHistoryNode = commandHistoryNode.Previous;
            }
        }
    }
    /// <summary>
    /// Steps forward before showing, unlike Up. With history a, b, c after Up, Up (shown b, node
    /// a), Down moves to b and shows b; at the newest entry Down only empties the field.
    /// </summary>
    public void onCommandDown()
    {
        if (commandHistoryNode != null && commandHistoryNode.Next != null)
        {
            commandHistoryNode = commandHistoryNode.Next;
            commandInputFieldIF.text = commandHistoryNode.Value;
            commandInputFieldIF.caretPosition = commandInputFieldIF.text.Length;
            if (Application.unityVersion[0] == '4')
            {
                commandInputFieldIF.enabled = false;
            }
        }
        else
        {
            commandInputFieldIF.text = string.Empty;
        }
    }
    /// <summary>
    /// Called when the user presses the enter key or the 'ENTER' button.
    /// </summary>
    public void onCommandConfirm()
    {
        // HACK: When the user clicks on some other UI element, the textfield will be unfocused first. This event is
        //sent afterwards. So we check some additional conditions.
        if (Time.time - lastExecuteCommandTime < 0.3f) return;
        // A confirm that comes from an Escape-canceled field or while the left mouse button is
        // held is ignored; the time check above also drops any confirm within 0.3 s of the last
        // executed one.
        if (commandInputFieldIF.wasCanceled == false && !Input.GetMouseButton(0))
        {
            // The time is recorded even for empty input, so an empty Enter still blocks confirms
            // for the next 0.3 s.
            lastExecuteCommandTime = Time.time;
            if (commandInputFieldIF.text.Length > 0)
            {
                // Unrecognized commands are kept in history too, and the node now points at this
                // newest entry.
                commandHistoryNode = commandHistory.AddLast(commandInputFieldIF.text);
                // Parse out the command.
                string[] tokens = commandInputFieldIF.text.TrimEnd(' ').Split(' ');
                CommandCallback cb = null;
                // Input is already lowercased as it is typed; this lowercasing matches the
                // lowercase dictionary keys.
                string cmd = tokens[0].ToLower();
                // See if we have a command matching the first token.
                if (commands.ContainsKey(cmd))
                {
                    cb = commands[cmd];
                    // The rest should be command arguments.
                    string[] args = null;
                    int numArgs = 0;
                    // Fill in commands.
                    if (tokens.Length > 1)
                    {
                        // Copies every token after the name, e.g. "email_log x y" gives args x and
                        // y and numArgs 2.
                        args = new string[tokens.Length - 1];
                        for (int i = 0; i < args.Length; ++i)
                        {
                            args[i] = tokens[i + 1];
                        }
                        // Leaves args null and numArgs 0 when only the name was typed; callbacks
                        // must check for that before indexing.
                        numArgs = args.Length;
                    }
                    // Execute the command.
                    cb(cmd, numArgs, args);
                }
                else
                {
                    // Give feedback to the user about the unrecognized command.
                    scrollableTextFieldScript.AddTextEntry("Unrecognized command '" + tokens[0] + "'.");
                    // The feedback line goes only to the display, not to logEntries, so it
                    // disappears on the next filter or clear.
                    scrollableTextFieldScript.Redraw(true);
                }
            }
        }
    }
    /// <summary>
    /// Direct text change callback.
    /// </summary>
    public void onCommandValueChange()
    {
        // To prevent user from typing enter and other stuff.
        if (commandInputFieldIF.text.Length > 0)
        {
            // Only the last character is checked, so a newline or blocked character is removed
            // only when it was the character just added.
            if (commandInputFieldIF.text[commandInputFieldIF.text.Length - 1] == '\n' ||
                blockedChars.Contains(commandInputFieldIF.text[commandInputFieldIF.text.Length - 1]))
            {
                commandInputFieldIF.text = commandInputFieldIF.text.Remove(commandInputFieldIF.text.Length - 1);
            }
            // Leading spaces are dropped and the whole line, arguments included, is lowercased
            // before completion is computed.
            commandInputFieldIF.text = commandInputFieldIF.text.TrimStart(' ');
            commandInputFieldIF.text = commandInputFieldIF.text.ToLower();
        }
        applyCompletion(commandInputFieldIF.text);
    }

    /// <summary>
    /// Shows completion candidates only while the first word is being typed; empty input, any space
    /// or a trailing space hides them.
    /// </summary>
    private void applyCompletion(string cmd)
    {
        if (cmd.Length == 0)
        {
            clearCompletion();
            return;
        }
        string[] tokens = cmd.Split(' ');
        // only apply for command name, ignore args
        if (tokens.Length > 1) {
            clearCompletion();
            return;
        }
        // ignore if ended with " " 
        if (cmd[cmd.Length - 1] == ' ')
        {
            clearCompletion();
            return;
        }

        // All registered names starting with the typed text, sorted; none hides the completion.
        List<string> completionCommands = searchCompletionCommands(cmd);
        if (completionCommands.Count == 0)
        {
            clearCompletion();
            return;
        }
        // show completion
        currentCompletionCommand = GetCurrentCompletionCommand(completionCommands);
        string completionShowList = string.Empty;
        // Measures one line's height by laying out the single character "j" at the current font
        // size.
        completionText.fontSize = (int)(UIScale * fontSize);
        completionText.text = "j";
        completionFitter.SetLayoutVertical();
        float lineHeigh = completionTextTransform.sizeDelta.y;
        completionText.text = string.Empty;
        for (int i = 0; i < completionCommands.Count; i++) {
            // The trial text ends in " ..." so the measured height leaves room for the ellipsis if
            // later names are cut.
            completionText.text += completionCommands[i] + " ...";
            completionFitter.SetLayoutVertical();
            // add bonus e, the threshold value
            int numLines = (int)((completionTextTransform.sizeDelta.y + lineHeigh * 0.1) / lineHeigh);
            // When this name would push the text past maxCompletionLines, the text reverts to the
            // names that fitted plus "..." and the loop stops.
            if (numLines > maxCompletionLines)
            {//set ... to indicate that exist more unshow command
				completionText.text = completionShowList + "...";
				completionFitter.SetLayoutVertical();
                break;
            }
            // Names that fit are kept, separated by two spaces.
            completionShowList = completionShowList + completionCommands[i] +"  ";
            completionText.text = completionShowList;
        }//for
        //adjust panel size
        completionPanel.sizeDelta = new Vector2(completionPanel.sizeDelta.x, completionTextTransform.sizeDelta.y * 1.06f);
    }

    /// <summary>
    /// Empties the text, collapses the panel to zero height and disables Tab by nulling the
    /// completion.
    /// </summary>
    private void clearCompletion()
    {
        completionText.text = string.Empty;
        completionFitter.SetLayoutVertical();
        // Sets the size to 0.
        completionPanel.sizeDelta = new Vector2(completionPanel.sizeDelta.x, 0.0f);
        currentCompletionCommand = null;
    }
    /// <summary>
    /// Gets list of all commands that starts with cmd
    /// </summary>
    private List<string> searchCompletionCommands(string cmd)
    {
        // Scans every key, so the cost grows with the number of registered commands.
        List<string> out_cmd = new List<string>();
        foreach (KeyValuePair<string, CommandCallback> command in commands)
        {
            if (command.Key.StartsWith(cmd))
            {
                out_cmd.Add(command.Key);
            }
        }
        // Sorted alphabetically, so a name that is a prefix of others comes first.
        out_cmd.Sort();
        return out_cmd;
    }

    /// <summary>
    /// Gets current completion command with all commands in completionCommands list, that
    ///  command will show under completion text field 
    /// </summary>
    /// <param name="completionCommands">list of all found commands that match</param>
    /// <returns> current completion command, ie.. command will be applied to input text field</returns>
    /// <see cref="searchCompletionCommands"/> for list of completion command
    private string GetCurrentCompletionCommand(List<string> completionCommands)
    {
        // Index 0 is not compared because every candidate starts with the typed text, which is at
        // least one character.
        int curChar = 1;
        while (true)
        {
            char? c = null;
            foreach (string command in completionCommands)
            {
                // A candidate that runs out of characters ends the search and returns the first
                // candidate whole. A single candidate such as "list" is returned entirely; with
                // "list" and "listx", index 4 ends "list" and "list" is returned.
                if (curChar >= command.Length)
                {
                    return completionCommands[0];
                }

                if (c == null)
                {
                    c = command[curChar];
                }
                else if (c != command[curChar])
                {
                    // First mismatch ends the prefix: "console_font_size" and "console_opacity"
                    // differ at index 8, giving "console_".
                    return completionCommands[0].Substring(0, curChar);
                }
            }
            curChar++;
        }
    }

    /// <summary>
    /// Hiding also fires the minimized callback.
    /// </summary>
    public void onClose()
    {
        SetVisibleImpl(false);
    }
    public void onClear()
    {
        ClearImpl();
    }
    /// <summary>
    /// Filters by the text shown in the tag field; an empty field restores all entries.
    /// </summary>
    public void onFilterTag()
    {
        // Rebuild the log and filter out irrelevant entries.
        FilterTagImpl(tagInputFieldText.text.ToString());
    }
    /// <summary>
    /// Null or empty names are ignored silently; unknown names produce a console message.
    /// </summary>
    private void UnregisterCommandImpl(string cmd)
    {
        if (cmd == null || cmd == string.Empty)
        {
            return;
        }
        if (commands.ContainsKey(cmd))
        {
            commands.Remove(cmd);
        }
        else
        {
            Log("Unable to unregister command '" + cmd + "' because it's not found.");
        }
    }
    /// <summary>
    /// Removes user and built-in commands, then restores the built-ins.
    /// </summary>
    private void UnregisterAllCommandsImpl()
    {
        commands.Clear();
        RegisterBuiltInCommands();
    }
    private void LogImpl(string tag, string text, Color tagColor, Color textColor)
    {
        if (tag != null)
        {
            // This is important. We want to filter the tags later on and tag matching is done by comparing the serialized
            // string bytes, so having only ASCII chars make sure we don't exclude entries because of UTF-8 encoding issues.
            for (int i = 0; i < tag.Length; ++i)
            {
                // Tags with any code unit above 255 are rejected; an untagged message is logged
                // instead and the original entry is dropped.
                if (tag[i] > 255)
                {
                    Log("DevConsole.Log() failed because tag had invalid character '" + tag[i] + "'.");
                    return;
                }
            }
        }
        // The entry is drawn at once even while a tag filter is active, since filtering runs only
        // when FilterTagImpl is called.
        if (scrollableTextFieldScript != null)
        {
            scrollableTextFieldScript.AddTextEntry(tag, text, tagColor, textColor);
            // Commit screen update.
            scrollableTextFieldScript.Redraw(true);
        }
        // Untagged entries are stored with an empty tag so sorting and filtering treat them as one
        // group.
        if (tag == null)
        {
            tag = string.Empty;
        }
        // Record it. Later we can go back and dump the entire log stored in memory.
        DevConsoleLogEntry logEntry = new DevConsoleLogEntry();
        logEntry.tag = tag;
        logEntry.text = text;
        logEntry.tagColor = tagColor;
        logEntry.textColor = textColor;
        // Sequence numbers keep rising until the object is destroyed; ClearImpl does not reset
        // them.
        logEntry.sequence = logEntrySequence;
        logEntries.Add(logEntry);
        ++logEntrySequence;
    }
    /// <summary>
    /// Rebuilds the display from logEntries: null is ignored, empty shows everything, any other tag
    /// shows only entries whose tag matches exactly, case included.
    /// </summary>
    private void FilterTagImpl(string tag)
    {
        if (tag == null)
        {
            return;
        }
        if (tag == string.Empty)
        {
            // Add back all entries.
            scrollableTextFieldScript.ClearAllEntries();
            foreach (DevConsoleLogEntry logEntry in logEntries)
            {
                // Stored empty tags are turned back into null so those entries are drawn untagged,
                // as when first logged.
                string tagStr = logEntry.tag;
                if (tagStr == string.Empty)
                {
                    tagStr = null;
                }
                scrollableTextFieldScript.AddTextEntry(tagStr, logEntry.text, logEntry.tagColor, logEntry.textColor);
            }
            scrollableTextFieldScript.Redraw(true);
            return;
        }

        // This is important. We want to filter the tags later on and tag matching is done by comparing the serialized
        // string bytes, so having only ASCII chars make sure we don't exclude entries because of UTF-8 encoding issues.
        for (int i = 0; i < tag.Length; ++i)
        {
            // Same character rule as LogImpl, so a tag that could never have been logged is
            // rejected with a message.
            if (tag[i] > 255)
            {
                Log("Unable to filter by tag because of invalid character '" + tag[i] + "'.");
                return;
            }
        }
        
        // Sorting a copy leaves logEntries in logging order.
        List<DevConsoleLogEntry> entriesSortedByTag = new List<DevConsoleLogEntry>(logEntries);
        entriesSortedByTag.Sort(tagComparer);
        DevConsoleLogEntry toFind = new DevConsoleLogEntry();
        toFind.tag = tag;
        // BinarySearch may land on any entry with the tag, not necessarily the first, so the code
        // below scans both ways; a negative result means no entry matches and the display is
        // emptied.
        int index = entriesSortedByTag.BinarySearch(toFind, tagComparer);
        if (index < 0)
        {
            // Empty.
            scrollableTextFieldScript.ClearAllEntries();
            scrollableTextFieldScript.Redraw(true);
            return;
        }
        List<DevConsoleLogEntry> toAdd = new List<DevConsoleLogEntry>();
        // Collects the match and the equal tags after it; with sorted tags a, b, b, b, c and a hit
        // at 2, this adds 2 and 3.
        for (int i = index; i < entriesSortedByTag.Count; ++i)
        {
            if (entriesSortedByTag[i].tag != tag)
            {
                break;
            }
            toAdd.Add(entriesSortedByTag[i]);
        }
        // Collects the equal tags before the hit; in that example it adds 1.
        for (int i = index - 1; i >= 0; --i)
        {
            if (entriesSortedByTag[i].tag != tag)
            {
                break;
            }
            toAdd.Add(entriesSortedByTag[i]);
        }
        // Sort them with ascending sequence.
        toAdd.Sort(seqComparer);
        scrollableTextFieldScript.ClearAllEntries();
        for (int i = 0; i < toAdd.Count; ++i)
        {
            string tagStr = toAdd[i].tag;
            if (tagStr == string.Empty)
            {
                tagStr = null;
            }
            scrollableTextFieldScript.AddTextEntry(tagStr, toAdd[i].text, toAdd[i].tagColor, toAdd[i].textColor);
        }
        scrollableTextFieldScript.Redraw(true);
    }
    private void SetFontSizeImpl(float fontSize)
    {
        if (fontSize < 8.0f)
        {
            Log("Unable to set font less than size of 8.");
        }
        // Stores the unscaled size and gives every text element UIScale * fontSize; Text sizes are
        // truncated, e.g. 1.25 * 13 = 16.25 becomes 16, while the scrollable field keeps the
        // float. The log is not redrawn here; ConsoleFontSize redraws afterwards.
        this.fontSize = fontSize;
        float adjustedFontSize = UIScale * fontSize;
        completionText.fontSize = (int)adjustedFontSize;
        scrollableTextFieldScript.fontSize = adjustedFontSize;
        tagInputFieldText.fontSize = (int)adjustedFontSize;
        allInputFieldText.fontSize = (int)adjustedFontSize;
        commandInputFieldText.fontSize = (int)adjustedFontSize;
    }
    /// <summary>
    /// Empties both the display and the stored entries, so a later filter cannot bring old lines
    /// back.
    /// </summary>
    private void ClearImpl()
    {
        scrollableTextFieldScript.ClearAllEntries();
        scrollableTextFieldScript.Redraw(true);
        logEntries.Clear();
    }

    /// <summary>
    /// Invalid arguments are reported to the Unity debug log, not to the console.
    /// </summary>
    private void RegisterCommandImpl(string cmd, CommandCallback cb)
    {
        if (cmd == null || cmd == string.Empty || cb == null)
        {
            Debug.LogError("DevConsole.RegisterCommand() failed because of invalid arguments.");
            return;
        }
        // Case insensitive.
        string consoleCommand = cmd.ToLower();
        if (!commands.ContainsKey(consoleCommand))
        {
            commands.Add(consoleCommand, cb);
        }
        else
        {
            commands[consoleCommand] = cb;
        }
    }
    /// <summary>
    /// Returns whatever the scrollable text field currently holds.
    /// </summary>
    private string GetLogTextImpl()
    {
        return scrollableTextFieldScript.GetAllText();
    }
    /// <summary>
    /// Visibility is changed through the canvas group and the command field, and the minimized
    /// callback fires on every hide.
    /// </summary>
    private void SetVisibleImpl(bool isVisible)
    {
        this.isVisible = isVisible;
        if (isVisible)
        {
            // The stored opacity is applied, so a value set while hidden shows on the next open.
            canvasGroup.alpha = opacity;
            canvasGroup.blocksRaycasts = true;
            canvasGroup.interactable = true;
            if (commandInputFieldIF)
            {
                // Reenable in case user typed something before closing the console, which disables the input field.
                commandInputFieldIF.enabled = true;
                commandInputFieldIF.Select();
                commandInputFieldIF.ActivateInputField();
            }
        }
        else
        {
            canvasGroup.alpha = 0f;
            canvasGroup.blocksRaycasts = false;
            canvasGroup.interactable = false;
            if (commandInputFieldIF)
            {
                // Disabling the field stops it from taking typed input while the console is
                // hidden.
                commandInputFieldIF.enabled = false;
            }
            // Callback.
            if (minimizedCallback != null)
            {
                minimizedCallback();
            }
        }
    }
    /// <summary>
    /// Values below 0.1 are refused with a console message and the previous opacity is kept.
    /// </summary>
    private void SetOpacityImpl(float opacity)
    {
        if (opacity < 0.1f)
        {
            Log("Opacity can't be set lower than " + 0.1f + ".");
            return;
        }
        this.opacity = opacity;
        // This takes care of the case where we want to set the opacity before SetVisibleImpl(true) is called (e.g. loading
        // from config file)
        if (isVisible)
        {
            // While hidden the alpha stays 0; SetVisibleImpl applies the stored value when the
            // console is shown.
            canvasGroup.alpha = opacity;
        }
    }
    /// <summary>
    /// Sets the height of the console panel.
    /// </summary>
    /// <param name="height">The new height in ratio relative to the screen height. e.g. (newHeight / screenHeight)</param>
    private void SetHeightImpl(float height)
    {
        // These are for setting a limit to the window height. First is for the upper limit.
        float constrainOffsetY = 1.0f - 0.029999971f * UIScale;
        // The lower limit.
        float limit = 0.035f * UIScale;
        // Height is clamped between 0.035 * UIScale and 1 - 0.03 * UIScale; at UIScale 1, 0.99
        // becomes 0.97 and 0.01 becomes 0.035.
        if (height > constrainOffsetY)
        {
            height = constrainOffsetY;
        }
        else if (height < limit)
        {
            height = limit;
        }
        // Relative to the underlying canvas's reference resolution.
        float heightOffsetY = (1.0f - height) * referenceResolutionY;
        // If the bottom bound of the drag bar is overlapping with the top of the scrollable text field, we'll need to offset
        // them (such that log entries in the text field don't scroll in relation to the console bar.
        // Causes that would cause this: height adjusts after dragging, but the dragging offset from heightOffsetY and the
        // font size change offset (we compute that offset to keep that on top).
        if (heightOffsetY + logPanelBottomOffset > logPanel.anchoredPosition.y)
        {
            heightOffsetY = logPanel.anchoredPosition.y - logPanelBottomOffset;
        }
        // Everything below is placed at the drag bar y plus an offset that SetUIScaleImpl scaled,
        // which is why Start must scale before setting the height.
        bgPanelDragBar.anchoredPosition = new Vector2(bgPanelDragBar.anchoredPosition.x, heightOffsetY);
        // Add back on offsets to get the UI elements to be aligned.
        bgPanel.offsetMin = new Vector2(bgPanel.offsetMin.x, heightOffsetY + dragBarPanelOffsetY);
        bgPanelDragBarPressArea.anchoredPosition = new Vector2(bgPanelDragBarPressArea.anchoredPosition.x, heightOffsetY + dragBarPressAreaOffsetY);
        inputPanel.anchoredPosition = new Vector2(inputPanel.anchoredPosition.x, heightOffsetY + inputPanelOffset);
        // The log panel keeps its top and grows down to the drag bar, less the bottom offset.
        logPanel.sizeDelta = new Vector2(logPanel.sizeDelta.x, logPanel.anchoredPosition.y - bgPanelDragBar.anchoredPosition.y - logPanelBottomOffset);
        scrollableTextField.anchoredPosition = new Vector2(scrollableTextField.anchoredPosition.x, logFieldOffsetY + logPanel.anchoredPosition.y - logPanel.sizeDelta.y);
        scrollableTextField.sizeDelta = new Vector2(scrollableTextField.sizeDelta.x, logPanel.sizeDelta.y - logFieldMargin * 2.0f);
        // Redraws after the text field is resized so the visible lines match the new height.
        scrollableTextFieldScript.Redraw(true);
        // The scrollbar's length runs along sizeDelta.x and follows the log panel height minus a
        // margin at each end.
        scrollbar.sizeDelta = new Vector2(logPanel.sizeDelta.y - scrollbarMargin * 2.0f, scrollbar.sizeDelta.y);
        completionPanel.anchoredPosition = new Vector2(completionPanel.anchoredPosition.x, bgPanelDragBar.anchoredPosition.y + completionPanelOffsetY);
        completionTextTransform.anchoredPosition = new Vector2(completionTextTransform.anchoredPosition.x, bgPanelDragBar.anchoredPosition.y + completionPanelOffsetY);
    }

    /// <summary>
    /// Rescales every element from the initial* values captured in Start; zero or negative scales
    /// are ignored.
    /// </summary>
    private void SetUIScaleImpl(float UIScale)
    {
        if (UIScale <= 0.0f)
        {
            return;
        }
        this.UIScale = UIScale;
        // Drag & pressing area regions.
        dragBarPanelOffsetY = UIScale * initialDragBarPanelOffsetY;
        // Keeps the background bottom at the drag bar plus the scaled offset.
        bgPanel.offsetMin = new Vector2(bgPanel.offsetMin.x, bgPanelDragBar.anchoredPosition.y + dragBarPanelOffsetY);
        bgPanelDragBar.sizeDelta = new Vector2(bgPanelDragBar.sizeDelta.x, UIScale * initialDragBarHeight);
        bgPanelDragBarPressArea.sizeDelta = new Vector2(bgPanelDragBarPressArea.sizeDelta.x, UIScale * initialPressAreaHeight);
        // The form s * (v + 1) - 1 scales a value while keeping a 1-unit edge fixed, e.g. offset
        // 40 at scale 2 becomes 2 * 41 - 1 = 81.
        inputPanelOffset = UIScale * (initialInputPanelOffset + 1.0f) - 1.0f;
        inputPanel.anchoredPosition = new Vector2(inputPanel.anchoredPosition.x, inputPanelOffset + bgPanelDragBar.anchoredPosition.y);
        // Scales only the inner height and keeps a 2-unit border: height 30 at scale 2 becomes 2 *
        // 28 + 2 = 58.
        inputPanelHeight = UIScale * (initialInputPanelHeight - 2.0f) + 2.0f;
        // The input panel spans the background width less 106 units that stay unscaled.
        inputPanel.sizeDelta = new Vector2(bgPanel.rect.width - 106.0f, inputPanelHeight);
        // This is the position of the center of the circle in the input panel... This is necessary because the button's area is
        // slightly offsetted.
        inputPanel.transform.localPosition = new Vector3(inputPanel.rect.width * 0.5f, inputPanel.transform.localPosition.y, 0f);
        // Scales the log panel's distance from the top edge: with reference height 1080, initial y
        // 1000 and scale 2, y = 1080 - 2 * 81 + 1 = 919.
        logPanel.anchoredPosition = new Vector2(logPanel.anchoredPosition.x, referenceResolutionY - UIScale * (referenceResolutionY - initialLogPanelY + 1.0f) + 1.0f);
        logPanelBottomOffset = UIScale * initialLogPanelBottomOffset - 1.0f;
        logPanel.sizeDelta = new Vector2(logPanel.sizeDelta.x, logPanel.anchoredPosition.y - bgPanelDragBar.anchoredPosition.y - logPanelBottomOffset);
        logPanel.offsetMin = new Vector2(UIScale * 1.0f - 1.0f, logPanel.offsetMin.y);
        logPanel.offsetMax = new Vector2(-(UIScale * 1.0f - 1.0f), logPanel.offsetMax.y);
        // Close & clear buttons.
        closeButton.sizeDelta = new Vector2(UIScale * initialCloseButtonSize, UIScale * initialCloseButtonSize);
        closeButton.anchoredPosition = new Vector2(UIScale * initialCloseButtonOffsetX, referenceResolutionY - UIScale * initialCloseButtonOffsetY);
        clearButton.localScale = new Vector3(UIScale, UIScale, 1.0f);
        clearButton.anchoredPosition = new Vector2(UIScale * initialClearButtonOffsetX, referenceResolutionY - UIScale * initialClearButtonOffsetY);
        // Width reserved at the top right for the buttons, 4% wider than the clear button reaches:
        // x = -100, width 40, scale 1 gives (100 + 20) * 1.04 = 124.8.
        topRightButtonAreaWidth = (-clearButton.anchoredPosition.x + clearButton.sizeDelta.x * 0.5f * UIScale) * 1.04f;
        enterButton.sizeDelta = new Vector2(enterButton.sizeDelta.x, inputPanelHeight);
        tabButton.sizeDelta = new Vector2(tabButton.sizeDelta.x, inputPanelHeight);
        upButton.sizeDelta = new Vector2(upButton.sizeDelta.x, inputPanelHeight);
        downButton.sizeDelta = new Vector2(downButton.sizeDelta.x, inputPanelHeight);
        // Tag filter.
        float tagFramePanelWidth = GetTagFramePanelWidth();
        // Scales the panel's current x rather than a stored initial value, e.g. x = 10 at scale 2
        // becomes 21.
        tagFilterInputPanel.anchoredPosition = new Vector2(UIScale * (tagFilterInputPanel.anchoredPosition.x + 1.0f) - 1.0f, referenceResolutionY - UIScale * initialTopMargin + 1.0f);
        float tagInputPanelWidth = GetTagInputPanelWidth(tagFramePanelWidth);
        tagFilterInputPanel.sizeDelta = new Vector2(tagInputPanelWidth, UIScale * (initialTopBarHeight - 2.0f) + 2.0f);
        tagFilterFramePanel.anchoredPosition = new Vector2(UIScale * (tagFilterFramePanel.anchoredPosition.x + 1.0f), referenceResolutionY - UIScale * initialTopMargin + 1.0f);
        tagFilterFramePanel.sizeDelta = new Vector2(tagFramePanelWidth, UIScale * (initialTopBarHeight - 2.0f) + 2.0f);
        // The "all" panels sit right of the tag frame, so they are placed only after the tag
        // frame's position and width are set.
        UpdateAllFilterPanelPositions();
        // The tag label sits at a scaled offset to the right of the tag input panel.
        tagLabel.anchoredPosition = new Vector2(UIScale * tagLabelOffset + tagFilterInputPanel.sizeDelta.x + tagFilterInputPanel.anchoredPosition.x, referenceResolutionY - UIScale * initialLabelOffset);
        tagLabel.sizeDelta = new Vector2(UIScale * initialFilterLabelWidth, UIScale * initialFilterLabelHeight);
        tagLabelText.fontSize = Mathf.RoundToInt(UIScale * initialFilterLabelFontSize);
        allLabel.anchoredPosition = new Vector2(UIScale * tagLabelOffset + allFilterInputPanel.sizeDelta.x + allFilterInputPanel.anchoredPosition.x, referenceResolutionY - UIScale * initialLabelOffset);
        allLabel.sizeDelta = new Vector2(tagLabel.sizeDelta.x, tagLabel.sizeDelta.y);
        allLabelText.fontSize = tagLabelText.fontSize;
        // Command input field.
        float fieldMarginX = UIScale * initialInputFieldMarginX;
        commandInputField.sizeDelta = new Vector2(inputPanel.sizeDelta.x, inputPanelHeight);
        // The command text's font size is reused by both filter fields below.
        commandInputFieldText.fontSize = (int)(UIScale * fontSize);
        
        filterFieldOffsetY = UIScale * initialFilterFieldOffsetY;
        // The filter fields hang from the reference top edge and are inset by the scaled margin on
        // both sides.
        tagInputField.anchoredPosition = new Vector2(tagFilterInputPanel.anchoredPosition.x + fieldMarginX, referenceResolutionY + filterFieldOffsetY);
        tagInputField.sizeDelta = new Vector2(tagFilterInputPanel.sizeDelta.x - fieldMarginX * 2.0f, UIScale * initialInputFieldHeight);
        // Placeholders use three quarters of the scaled font size.
        tagInputFieldPlaceholder.fontSize = Mathf.RoundToInt(UIScale * fontSize * 0.75f);
        tagInputFieldText.fontSize = commandInputFieldText.fontSize;
        allInputField.anchoredPosition = new Vector2(allFilterInputPanel.anchoredPosition.x + fieldMarginX, tagInputField.anchoredPosition.y);
        allInputField.sizeDelta = new Vector2(allFilterInputPanel.sizeDelta.x - fieldMarginX * 2.0f, tagInputField.sizeDelta.y);
        allInputFieldPlaceholder.fontSize = tagInputFieldPlaceholder.fontSize;
        allInputFieldText.fontSize = commandInputFieldText.fontSize;
        // Log field.
        logFieldMargin = UIScale * initialLogFieldMargin;
        logFieldOffsetY = UIScale * initialLogFieldOffsetY;
        scrollableTextField.anchoredPosition = new Vector2(logPanel.anchoredPosition.x + logFieldMargin, logFieldOffsetY + logPanel.anchoredPosition.y - logPanel.sizeDelta.y);
        // The log field spans from the log panel's left margin to the canvas right edge, less a
        // right margin the width of the unscaled close button scaled by UIScale.
        scrollableTextField.sizeDelta = new Vector2(canvas.rect.width - logPanel.anchoredPosition.x - logFieldMargin - UIScale * initialLogEntryRightMargin, logPanel.sizeDelta.y - logFieldMargin * 2.0f);
        scrollableTextFieldScript.fontSize = UIScale * fontSize;
        // Redraws with the new size and font size.
        scrollableTextFieldScript.Redraw(false);
        // Scrollbar.
        scrollbarMargin = UIScale * initialScrollbarMargin;
        scrollbar.anchoredPosition = new Vector2(UIScale * initialScrollbarOffsetX, logPanel.anchoredPosition.y - scrollbarMargin);
        scrollbar.sizeDelta = new Vector2(logPanel.sizeDelta.y - scrollbarMargin * 2.0f, UIScale * initialScrollbarWidth);
        // The completion panel and text stay at the scaled offset from the drag bar.
        completionPanelOffsetY = UIScale * initialCompletionPanelOffsetY;
        completionPanel.anchoredPosition = new Vector2(completionPanel.anchoredPosition.x, bgPanelDragBar.anchoredPosition.y + completionPanelOffsetY);
        completionTextTransform.anchoredPosition = new Vector2(completionTextTransform.anchoredPosition.x, bgPanelDragBar.anchoredPosition.y + completionPanelOffsetY);
        // The panel is resized only while a completion is shown; otherwise it keeps zero height.
        if (currentCompletionCommand != null)
        {
			completionPanel.sizeDelta = new Vector2(completionPanel.sizeDelta.x, completionTextTransform.sizeDelta.y * 1.06f);
        }
        completionText.fontSize = (int)(UIScale * fontSize);
        completionFitter.SetLayoutVertical();
        // The clear-tag button follows the right edge of the tag input panel.
        clearTagButtonOffsetX = UIScale * initialClearTagButtonOffsetX;
        clearTagButtonOffsetY = UIScale * initialClearTagButtonOffsetY;
        clearTagButton.anchoredPosition = new Vector2(clearTagButtonOffsetX + (tagFilterInputPanel.anchoredPosition.x + tagFilterInputPanel.sizeDelta.x), clearTagButtonOffsetY);
        clearTagButton.transform.localScale = new Vector3(UIScale, UIScale, 1f);
    }
    /// <summary>
    /// Press handler registered in Start on the drag bar press area; Update resizes while the bar
    /// is pressed.
    /// </summary>
    private void OnDragBarPressed(float y)
    {
        dragBarIsPressed = true;
        dragBarPressedAtMouseY = y;
        // Stored as a fraction of the reference height so it can be combined with mouse movement
        // measured as a fraction of the screen height.
        pointerDownAtDragBarY = bgPanelDragBar.anchoredPosition.y / referenceResolutionY;
    }
    private void OnDragBarReleased(float y)
    {
        dragBarIsPressed = false;
    }
    /// <summary>
    /// Press handler for the tag frame bar; Update moves the whole canvas while it is pressed.
    /// </summary>
    private void OnTagFrameDragBarPressed(float y)
    {
        tagFrameDragBarIsPressed = true;
        tagFrameDragBarPressedAtMouseY = y;
        devConsolePositionY = canvas.anchoredPosition.y;
    }
    private void OnTagFrameDragBarReleased(float y)
    {
        tagFrameDragBarIsPressed = false;
    }
    /// <summary>
    /// Input width is the frame width minus the scaled label width, but never less than the label
    /// width: frame 300 with label 60 gives 240, while frame 100 with label 120 gives 120.
    /// </summary>
    private float GetTagInputPanelWidth(float tagFramePanelWidth)
    {
        float filterPanelLabelWidth = UIScale * this.filterPanelLabelWidth;
        float tagInputPanelWidth = tagFramePanelWidth - filterPanelLabelWidth;
        // Set a cap to the size of the input panel.
        if (tagInputPanelWidth < filterPanelLabelWidth)
        {
            tagInputPanelWidth = filterPanelLabelWidth;
        }
        return tagInputPanelWidth;
    }
    /// <summary>
    /// The tag frame takes 45% of the space between its x and the top-right button area: canvas
    /// 1920, area 124.8 and x 10 give (1920 - 124.8 - 10) * 0.45 = 803.34.
    /// </summary>
    private float GetTagFramePanelWidth()
    {
        return (canvasWidth - topRightButtonAreaWidth - tagFilterFramePanel.anchoredPosition.x) * 0.45f;
    }
    /// <summary>
    /// The "all" frame fills the rest of that space right of the tag frame, and its input panel is
    /// that width minus the scaled label width.
    /// </summary>
    private void UpdateAllFilterPanelPositions()
    {
        allFilterFramePanel.anchoredPosition = new Vector2(tagFilterFramePanel.anchoredPosition.x + tagFilterFramePanel.sizeDelta.x, tagFilterFramePanel.anchoredPosition.y);
        allFilterFramePanel.sizeDelta = new Vector2(canvasWidth - topRightButtonAreaWidth - tagFilterFramePanel.anchoredPosition.x - tagFilterFramePanel.sizeDelta.x, tagFilterFramePanel.sizeDelta.y);
        allFilterInputPanel.anchoredPosition = new Vector2(tagFilterFramePanel.anchoredPosition.x + tagFilterFramePanel.sizeDelta.x, tagFilterFramePanel.anchoredPosition.y);
        allFilterInputPanel.sizeDelta = new Vector2(allFilterFramePanel.sizeDelta.x - UIScale * filterPanelLabelWidth, tagFilterFramePanel.sizeDelta.y);
    }

    /// <summary>
    /// Only width changes are handled; a height change alone leaves the layout as it is.
    /// </summary>
    private void CanvasSizeChanged(bool widthChanged, bool heightChanged)
    {
        if (widthChanged)
        {
            float tagFramePanelWidth = GetTagFramePanelWidth();
            float oldWidth = tagFilterInputPanel.sizeDelta.x;
            tagFilterInputPanel.sizeDelta = new Vector2(GetTagInputPanelWidth(tagFramePanelWidth), tagFilterInputPanel.sizeDelta.y);
            // The frame width is applied only when the computed input width differs from the old
            // one.
            if (tagFilterInputPanel.sizeDelta.x != oldWidth)
            {
                tagFilterFramePanel.sizeDelta = new Vector2(tagFramePanelWidth, tagFilterFramePanel.sizeDelta.y);
            }
            UpdateAllFilterPanelPositions();
            tagLabel.anchoredPosition = new Vector2(UIScale * tagLabelOffset + tagFilterInputPanel.sizeDelta.x + tagFilterInputPanel.anchoredPosition.x, tagLabel.anchoredPosition.y);
            allLabel.anchoredPosition = new Vector2(UIScale * tagLabelOffset + allFilterInputPanel.sizeDelta.x + allFilterInputPanel.anchoredPosition.x, tagLabel.anchoredPosition.y);
            float fieldMarginX = UIScale * initialInputFieldMarginX;
            tagInputField.anchoredPosition = new Vector2(tagFilterInputPanel.anchoredPosition.x + fieldMarginX, tagInputField.anchoredPosition.y);
            tagInputField.sizeDelta = new Vector2(tagFilterInputPanel.sizeDelta.x - fieldMarginX * 2.0f, tagInputField.sizeDelta.y);
            allInputField.anchoredPosition = new Vector2(allFilterInputPanel.anchoredPosition.x + fieldMarginX, allInputField.anchoredPosition.y);
            allInputField.sizeDelta = new Vector2(allFilterInputPanel.sizeDelta.x - fieldMarginX * 2.0f, allInputField.sizeDelta.y);
            
            // The log field width follows the canvas width; redrawing reflows the entries.
            scrollableTextField.sizeDelta = new Vector2(canvas.rect.width - logPanel.anchoredPosition.x - logFieldMargin - UIScale * initialLogEntryRightMargin, scrollableTextField.sizeDelta.y);
            scrollableTextFieldScript.Redraw(false);

            clearTagButton.anchoredPosition = new Vector2(clearTagButtonOffsetX + (tagFilterInputPanel.anchoredPosition.x + tagFilterInputPanel.sizeDelta.x), clearTagButton.anchoredPosition.y);
        }
    }

    /// <summary>
    /// Creates the collections in Awake, so calls made from other objects' Start find them ready.
    /// </summary>
    void Awake()
    {
        itemsLeftToInitialize = 1;
        commands = new Dictionary<string, CommandCallback>();
        dragBarIsPressed = false;
        canvasGroup = GetComponent<CanvasGroup>();
        canvas = GetComponent<RectTransform>();
        logEntries = new List<DevConsoleLogEntry>();
        tagComparer = new DevConsoleLogTagComparer();
        seqComparer = new DevConsoleLogSeqComparer();
        commandHistory = new LinkedList<string>();
        commandHistoryNode = null;

        logEntrySequence = 0;
        currentCompletionCommand = null;
        // blockedChars is declared further down but is set up here with the other collections.
        blockedChars = new List<char>();
    }
    void Start()
    {
        CanvasScaler cs = GetComponent<CanvasScaler>();
        // Reference height from the CanvasScaler; most vertical positions are measured from it.
        referenceResolutionY = cs.referenceResolution.y;
        // Initial canvas size, which Update compares against each frame.
        canvasWidth = canvas.rect.width;
        canvasHeight = canvas.rect.height;
        commandInputFieldText.font = font;
        tagInputFieldIF = tagInputField.GetComponent<InputField>();
        tagInputFieldPlaceholder.font = font;
        tagInputFieldText.font = font;
        allInputFieldPlaceholder.font = font;
        allInputFieldText.font = font;
        completionText.font = font;
        DevConsoleDragBar dragBarPressAreaScript = bgPanelDragBarPressArea.GetComponent<DevConsoleDragBar>();
        // Drag bar press and release notifications arrive through these callbacks.
        dragBarPressAreaScript.RegisterDragBarPress(OnDragBarPressed);
        dragBarPressAreaScript.RegisterDragBarRelease(OnDragBarReleased);
        DevConsoleDragBar tagFrameDragBarPressAreaScript = tagFramePanelDragBarPressArea.GetComponent<DevConsoleDragBar>();
        tagFrameDragBarPressAreaScript.RegisterDragBarPress(OnTagFrameDragBarPressed);
        tagFrameDragBarPressAreaScript.RegisterDragBarRelease(OnTagFrameDragBarReleased);
        // Initializes various UI elements' constant offsets.
        dragBarPanelOffsetY = bgPanel.offsetMin.y - bgPanelDragBar.anchoredPosition.y;
        dragBarPressAreaOffsetY = bgPanelDragBarPressArea.anchoredPosition.y - bgPanelDragBar.anchoredPosition.y;
        initialDragBarPanelOffsetY = dragBarPanelOffsetY;
        initialDragBarHeight = bgPanelDragBar.sizeDelta.y;
        initialPressAreaHeight = bgPanelDragBarPressArea.sizeDelta.y;
        initialInputPanelOffset = inputPanel.offsetMin.y - bgPanelDragBar.anchoredPosition.y;
        initialLogPanelY = logPanel.anchoredPosition.y;
        initialInputPanelHeight = inputPanel.sizeDelta.y;
        initialLogPanelBottomOffset = logPanel.anchoredPosition.y - logPanel.sizeDelta.y - bgPanelDragBar.anchoredPosition.y + 1.0f;
        initialTopMargin = referenceResolutionY - tagFilterInputPanel.anchoredPosition.y + 1.0f;
        initialTopBarHeight = tagFilterInputPanel.sizeDelta.y;
        initialLabelOffset = referenceResolutionY - tagLabel.anchoredPosition.y;
        initialCloseButtonSize = closeButton.sizeDelta.x;
        initialCloseButtonOffsetY = referenceResolutionY - closeButton.anchoredPosition.y;
        initialCloseButtonOffsetX = closeButton.anchoredPosition.x;
        filterPanelLabelWidth = tagFilterFramePanel.sizeDelta.x - tagFilterInputPanel.sizeDelta.x;
        tagLabelOffset = tagLabel.anchoredPosition.x - (tagFilterInputPanel.sizeDelta.x + tagFilterInputPanel.anchoredPosition.x);
        initialFilterLabelHeight = tagLabel.sizeDelta.y;
        initialFilterLabelWidth = tagLabel.sizeDelta.x;
        initialFilterLabelFontSize = tagLabelText.fontSize;
        initialInputFieldMarginX = commandInputField.anchoredPosition.x;
        initialInputFieldHeight = commandInputField.sizeDelta.y;
        initialFilterFieldOffsetY = tagInputField.anchoredPosition.y - referenceResolutionY;
        initialLogFieldMargin = scrollableTextField.anchoredPosition.x - logPanel.anchoredPosition.x;
        initialLogFieldOffsetY = scrollableTextField.anchoredPosition.y - (logPanel.anchoredPosition.y - logPanel.sizeDelta.y);
        initialScrollbarMargin = logPanel.anchoredPosition.y - scrollbar.anchoredPosition.y;
        initialScrollbarOffsetX = scrollbar.anchoredPosition.x;
        initialScrollbarWidth = scrollbar.sizeDelta.y;
        initialClearButtonOffsetY = referenceResolutionY - clearButton.anchoredPosition.y;
        initialClearButtonOffsetX = clearButton.anchoredPosition.x;
        initialLogEntryRightMargin = closeButton.sizeDelta.x;
        initialCompletionPanelOffsetY = completionPanel.anchoredPosition.y - bgPanelDragBar.anchoredPosition.y;
        initialClearTagButtonOffsetX = clearTagButton.anchoredPosition.x - (tagFilterInputPanel.anchoredPosition.x + tagFilterInputPanel.sizeDelta.x);
        initialClearTagButtonOffsetY = clearTagButton.anchoredPosition.y;
        // Note: order is important!
        SetFontSizeImpl(fontSize);
        // Scaling must come before SetHeightImpl, which reads logPanelBottomOffset,
        // inputPanelOffset, logFieldMargin and the other offsets this call scales.
        SetUIScaleImpl(UIScale);
        SetHeightImpl(defaultHeight);
        // Applies the inspector visibility; a false value also fires the minimized callback.
        SetVisibleImpl(isVisible);
        // Forces the width-dependent layout once for the current canvas size.
        CanvasSizeChanged(true, true);
        // The decrement of itemsLeftToInitialize arrives through this callback.
        scrollableTextFieldScript.RegisterInitializedCallback(ScrollableTextFieldInitialized);
        // Built-ins are registered after Awake, so a user command registered earlier under one of
        // these names is replaced.
        RegisterBuiltInCommands();
    }

    private void RegisterBuiltInCommands()
    {
        // Built-in names are already lowercase; RegisterCommandImpl would lowercase them anyway.
        RegisterCommandImpl("list", ListCommands);
        RegisterCommandImpl("console_font_size", ConsoleFontSize);
        RegisterCommandImpl("console_opacity", ConsoleOpacity);
        RegisterCommandImpl("email_log", EmailLog);
    }

    /// <summary>
    /// With no arguments prints the canvas alpha, which is 0 while hidden; float.Parse throws
    /// FormatException for text that is not a number.
    /// </summary>
    private void ConsoleOpacity(string cmd, int numArgs, string[] args)
    {
        if (numArgs == 0)
        {
            // Prints the alpha in effect, not the stored opacity.
            Log("console_opacity = " + canvasGroup.alpha);
            return;
        }
        if (numArgs > 1)
        {
            Log("Invalid arguments.\nUsage: console_opacity opacity");
            return;
        }
        float opacity = float.Parse(args[0]);
        // SetOpacityImpl enforces the 0.1 minimum.
        SetOpacityImpl(opacity);
    }
    /// <summary>
    /// Prints the current size, or sets a new size of at least 8 and redraws the log; more than one
    /// argument prints usage.
    /// </summary>
    private void ConsoleFontSize(string cmd, int numArgs, string[] args)
    {
        if (numArgs == 0)
        {
            Log("console_font_size = " + fontSize);
            return;
        }
        if (numArgs > 1)
        {
            Log("Invalid arguments.\nUsage: console_font_size font_size");
            return;
        }
        float newSize = float.Parse(args[0]);
        if (newSize < 8.0f)
        {
            Log("Unable to set font size to less than 8.");
            return;
        }
        SetFontSizeImpl(newSize);
        // SetFontSizeImpl does not redraw, so the log is reflowed here.
        scrollableTextFieldScript.Redraw(false);
    }
    /// <summary>
    /// Arguments are ignored; names are printed in dictionary enumeration order, not sorted.
    /// </summary>
    private void ListCommands(string cmd, int numArgs, string[] args)
    {
        
        Log("Command list:");
        foreach (KeyValuePair<string, CommandCallback> command in commands)
        {
            Log(command.Key);
        }
    }
    /// <summary>
    /// Opens a mailto URL built from up to two arguments: "email_log x y" opens
    /// "mailto:x?subject=y", and no arguments open "mailto:".
    /// </summary>
    private void EmailLog(string cmd, int numArgs, string[] args)
    {
        if (args != null)
        {
            // Three or more arguments print usage and open nothing.
            if (args.Length > 2)
            {
                Log("Invalid arguments.\nUsage: email_log [email] [subject]");
                return;
            }
        }
        string email = string.Empty;
        string subject = string.Empty;
        if (args != null)
        {
            if (args.Length >= 1)
            {
                email = args[0];
            }
            if (args.Length == 2)
            {
                // The subject is added only when both arguments are given.
                subject = "?subject=" + args[1];
            }
        }
        Application.OpenURL("mailto:" + email + subject);
    }
    /// <summary>
    /// Runs when the scrollable text field reports ready; Update then fires the initialized
    /// callback.
    /// </summary>
    private void ScrollableTextFieldInitialized()
    {
        itemsLeftToInitialize--;
    }
    /// <summary>
    /// Characters onCommandValueChange strips when typed as the last character.
    /// </summary>
    private List<char> blockedChars;
    /// <summary>
    /// Time of the last executed confirm; onCommandConfirm ignores confirms within 0.3 s of it.
    /// </summary>
    private float lastExecuteCommandTime;
    void Update()
    {
        // Check for canvas size changes.
        bool changedWidth = false;
        bool changedHeight = false;
        // The stored size is refreshed before the layout is rebuilt, so each change is handled
        // once.
        if (canvas.rect.width != canvasWidth)
        {
            changedWidth = true;
        }
        if (canvas.rect.height != canvasHeight)
        {
            changedHeight = true;
        }
        if (changedHeight || changedWidth)
        {
            canvasWidth = canvas.rect.width;
            canvasHeight = canvas.rect.height;
            CanvasSizeChanged(changedWidth, changedHeight);
        }
        // Drag and resize.
        if (dragBarIsPressed && Screen.width > 0)
        {
            // Mouse movement as a fraction of screen height is added to the bar's starting
            // fraction: bar at 0.5 and mouse 108 px up on a 1080-px screen give height 1 - 0.6 =
            // 0.4.
            float deltaMouseYRatio = (Input.mousePosition.y - dragBarPressedAtMouseY) / Screen.height;
            SetHeightImpl(1f - (pointerDownAtDragBarY + deltaMouseYRatio));
        }
        // Drag and move.
        if (tagFrameDragBarIsPressed && Screen.width > 0)
        {
            float deltaMouseY = Input.mousePosition.y - tagFrameDragBarPressedAtMouseY;
            // Converts the pixel delta to canvas units with canvas height / screen height.
            float newPositionY = devConsolePositionY + deltaMouseY * canvas.rect.height / Screen.height;
            // The console cannot move above its starting place (0) and can move down only until
            // the press area reaches the bottom, so it can always be dragged back.
            newPositionY = Mathf.Clamp(newPositionY, -canvas.rect.height + tagFramePanelDragBarPressArea.rect.height, 0);
            canvas.anchoredPosition = new Vector2(canvas.anchoredPosition.x, newPositionY);
        }
        // One-shot: the callback is dropped after it runs.
        if (initializedCallback != null &&
            itemsLeftToInitialize <= 0)
        {
            initializedCallback();
            initializedCallback = null;
        }
        // Enter is taken from key state so it works even though the input field may have lost
        // focus on this frame.
        if (isAllowEnter && (Input.GetKey(KeyCode.Return) || Input.GetKey(KeyCode.KeypadEnter)))
        {
            onCommandConfirm();
            isAllowEnter = false;
        }
        else
        {
            isAllowEnter = commandInputFieldIF.isFocused;
        }
        // Tab and the arrows act on key release and only while the command field is focused.
        if (commandInputFieldIF.isFocused)
        {
            if (Input.GetKeyUp(KeyCode.Tab))
            {
                onCommandTab();
            }
            else if (Input.GetKeyUp(KeyCode.UpArrow))
            {
                onCommandUp();
            }
            else if (Input.GetKeyUp(KeyCode.DownArrow))
            {
                onCommandDown();
            }
        }
        // Unity 5's InputField seems to auto select the entire contents when we use the Up/Down to change the contents.
        // We need to disable the input field and later re-enable it on next frame such that the selection disappears.
        if (Application.unityVersion[0] == '4' && commandInputFieldIF.enabled == false)
        {
            commandInputFieldIF.enabled = true;
            commandInputFieldIF.ActivateInputField();
            // For textEnd to work, we need to wait for one frame, otherwise disabling-enabling the field means the text cursor
            //is placed at the beginning of the text.
            StartCoroutine(MoveTextEnd_NextFrame());
        }
    }
    /// <summary>
    /// Waits one frame before moving the caret to the end, since doing it on the same frame as
    /// re-enabling leaves the caret at the start.
    /// </summary>
    private IEnumerator MoveTextEnd_NextFrame()
    {
        yield return 0;
        commandInputFieldIF.MoveTextEnd(false);
    }
}
