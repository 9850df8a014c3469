/*
 * Lets a user pick files through a drag-and-drop picker, lists them, and sends each one to the
 * parent in fixed-size byte chunks. Picks merge into SelectedFiles, and the send button or a true
 * UploadStart runs BtnSubmit_Click. That loop walks the files in order, raising
 * OnFileUploadPartial for each chunk, OnFileUploadConpleted with each file name, and a final
 * OnFileUploadConpleted with "". The fields state, currentProcessingIndex and totalBytesRead are
 * shared between the loop and the render code, which reads them to pick buttons and fill progress
 * bars. A cancel only sets state, and the loop acts on it before its next chunk.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

using velmeTia.Panels;
using velmeTia.ListGroups;
using static AmiLite.HtmlOptions;
using wPostGet_All;

namespace velmeTia.FileUploads;

public class FileUploadExtended : ComponentBase
{
	/// <summary>
	/// Takes every attribute the parent sets that has no matching parameter; the accept, class and
	/// style entries are read by the methods below.
	/// </summary>
	[Parameter(CaptureUnmatchedValues = true)] public Dictionary<string, object>? Attributes { get; set; } = new Dictionary<string, object>();
	[Parameter] public int MaxFileCount { get; set; } = 1;
	[Parameter] public int MaxFileSize { get; set; } = 5;
	[Parameter] public int MaxTotalSize { get; set; } = 20;
	/// <summary>
	/// Multiplied by 1024 in BtnSubmit_Click, so the default 512 gives chunks of 524288 bytes.
	/// </summary>
	[Parameter] public int UploadChunkSizeInKB { get; set; } = 512;
	
	/// <summary>
	/// The getter always returns false; passing true from the parent starts the upload. A repeated
	/// true during an upload is ignored by the state check in BtnSubmit_Click. A failure of the
	/// upload goes to the renderer, as it would from the send button.
	/// </summary>
	[Parameter] public bool UploadStart
	{
		get => false;
		set
		{
			if (value)
				BtnSubmit_Click().ContinueWith(t => DispatchExceptionAsync(t.Exception!.InnerException!), TaskContinuationOptions.OnlyOnFaulted);
		}
	}

	/// <summary>
	/// Used only when no non-empty accept attribute is given, since OnInitialized replaces it.
	/// </summary>
	[Parameter] public List<string> FileTypesAccepted { get; set; } = new(){ ".jpg", ".png", ".jpeg", ".pdf", ".doc", ".docx", ".odt", ".tiff", ".tif" };

	[Parameter] public bool Disabled { get; set; }
	[Parameter] public EventCallback<FileDataJson> OnFileUploadPartial { get; set; }
	[Parameter] public EventCallback<string> OnFileUploadConpleted { get; set; }
	[Parameter] public EventCallback<string> OnFileUploadCancel { get; set; }


	/// <summary>
	/// One instance per file, passed to OnFileUploadPartial for each of its chunks with only Data
	/// replaced, so a handler that keeps the object sees later chunks.
	/// </summary>
	FileDataJson? CurrentProcessingFile;
	List<FileDataJson>? SelectedFiles;
	/// <summary>
	/// With totalBytesRead, this is all GetProgress needs to compute the bars.
	/// </summary>
	int currentProcessingIndex;
	long totalBytesRead;
	/// <summary>
	/// Moves None to Uploading to Done, or Uploading to Cancel, then back to None through Clear.
	/// </summary>
	UploadingState state;

	protected override void OnInitialized()
	{
		// OnInitialized runs once, so a later change of accept is not applied; ".PDF,.Doc" becomes
		// ".pdf" and ".doc", with the pieces not trimmed.
		if (Attributes != null && Attributes.TryGetValue("accept", out object? value) && value != null && !string.IsNullOrEmpty(Convert.ToString(value))) 
		{
			FileTypesAccepted = value.ToString()!.ToLower().Split(',').ToList();
		}
	}

	protected string GetCssClass()
	{
		// Convert.ToString gives "" for null, so a missing or null class falls through to "".
		if (Attributes != null && Attributes.TryGetValue("class", out object? value) && !string.IsNullOrEmpty(Convert.ToString(value))) 
		{
			return $"{value}";
		}
		return "";
	}
	protected string GetStyle()
	{
		if (Attributes != null && Attributes.TryGetValue("style", out object? value) && !string.IsNullOrEmpty(Convert.ToString(value))) 
		{
			return $"{value}";
		}
		return "";
	}


    // -------------------------------------------------------------------------
    // Rendering
    // -------------------------------------------------------------------------

	protected override void BuildRenderTree(RenderTreeBuilder builder)
	{
		builder.OpenElement(0, "div");
		builder.AddAttribute(1, "class", "d-flex flex-wrap justify-content-center");

		builder.OpenElement(2, "div");
		builder.AddAttribute(3, "class", "me-3 mb-3 flex-fill");
		builder.OpenComponent<FileUploadDragDrop>(4);
		// No pick while an upload runs, nor until a cancel is seen, since a pick clears the list.
		builder.AddAttribute(5, "Disabled", Disabled || state == UploadingState.Uploading || state == UploadingState.Cancel);
		// Clear also puts a Done state back to None, which brings the send button back for the new
		// pick.
		builder.AddAttribute(6, "OnBeforeChange", EventCallback.Factory.Create(this, Clear));
		builder.AddAttribute(7, "OnFileListChange", EventCallback.Factory.Create<List<FileDataJson>>(this, FileUploadDragDrop_FileListChange));
		builder.AddAttribute(8, "FileTypesAccepted", FileTypesAccepted);
		builder.AddAttribute(9, "MaxFileCount", MaxFileCount);
		builder.AddAttribute(10, "MaxFileSize", MaxFileSize);
		builder.AddAttribute(11, "MaxTotalSize", MaxTotalSize);
		builder.CloseComponent();
		builder.CloseElement();

		// With no files, only the picker is shown, so no send button can start an upload from
		// here.
		if (SelectedFiles != null && SelectedFiles.Count > 0)
		{
			builder.OpenElement(12, "div");
			builder.AddAttribute(13, "class", "flex-fill");

			builder.OpenComponent<Panel>(14);
			builder.AddAttribute(15, "ChildContent", (RenderFragment)(panelBuilder =>
			{
				panelBuilder.OpenComponent<ListGroup>(16);
				panelBuilder.AddAttribute(17, "ChildContent", (RenderFragment)RenderFileItems);
				panelBuilder.CloseComponent();
			}));
			builder.CloseComponent();

			// In Done no button is shown at all, and in Cancel neither is, until Clear runs.
			if (state == UploadingState.None)
			{
				builder.OpenElement(43, "div");
				builder.AddAttribute(44, "class", "mt-2 text-end");
				builder.OpenComponent<Button>(45);
				builder.AddAttribute(46, "Type", Button.Button_Type.Button);
				builder.AddAttribute(47, "BGColor", WebColor.Success);
				builder.AddAttribute(48, "EventCallback", EventCallback.Factory.Create(this, BtnSubmit_Click));
				builder.AddAttribute(49, "ChildContent", (RenderFragment)(content =>
					content.AddMarkupContent(50, "<i class=\"fa fa-location-arrow me-2\"></i>Envoyer")));
				builder.CloseComponent();
				builder.CloseElement();
			}
			else if (state == UploadingState.Uploading)
			{
				builder.OpenElement(51, "div");
				builder.AddAttribute(52, "class", "mt-2");
				builder.OpenComponent<Button>(53);
				builder.AddAttribute(54, "Type", Button.Button_Type.Button);
				builder.AddAttribute(55, "BGColor", WebColor.Danger);
				builder.AddAttribute(56, "EventCallback", EventCallback.Factory.Create(this, BtnCancel_Click));
				builder.AddAttribute(57, "ChildContent", (RenderFragment)(content =>
					content.AddMarkupContent(58, "<i class=\"fas fa-times me-2\"></i>Annuler")));
				builder.CloseComponent();
				builder.CloseElement();
			}

			builder.CloseElement();
		}

		builder.CloseElement();
	}

	void RenderFileItems(RenderTreeBuilder listBuilder)
	{
		for (int i = 0; i < SelectedFiles!.Count; i++)
		{
			// Copying the loop variable gives each lambda its own index; capturing i would leave
			// every fragment reading the final count.
			int index = i;
			// Computed once per render, so the bar changes only when this component renders again.
			double progress = GetProgress(index);

			listBuilder.OpenComponent<ListGroup_Items>(18);
			listBuilder.AddAttribute(19, "Disabled", true);
			listBuilder.AddAttribute(20, "class", "p-2");
			listBuilder.AddAttribute(21, "ListGroup_Item_Left", (RenderFragment)(left =>
			{
				left.OpenElement(22, "span");
				left.AddAttribute(23, "style", "word-break:break-all;");
				left.AddContent(24, SelectedFiles[index].FullName);
				left.CloseElement();
			}));
			listBuilder.AddAttribute(25, "ListGroup_Item_Right", (RenderFragment)(right => RenderFileStatus(right, index, progress)));
			listBuilder.CloseComponent();
		}
	}

	void RenderFileStatus(RenderTreeBuilder right, int index, double progress)
	{
		// The delete button shows only before an upload starts and only for a file with no bytes
		// read.
		if (state == UploadingState.None && progress == 0d)
		{
			right.OpenComponent<Button>(26);
			right.AddAttribute(27, "Type", Button.Button_Type.Button);
			right.AddAttribute(28, "CustomClass", "bg-transparent");
			right.AddAttribute(29, "BGColor", WebColor.Primary);
			right.AddAttribute(30, "EventCallback", EventCallback.Factory.Create(this, () => BtnDelete_Click(SelectedFiles![index])));
			right.AddAttribute(31, "ChildContent", (RenderFragment)(content =>
				content.AddMarkupContent(32, "<i class=\"fa fa-trash text-danger\"></i>")));
			right.CloseComponent();
			return;
		}

		right.OpenElement(33, "div");
		right.AddAttribute(34, "class", "progress");
		right.AddAttribute(35, "style", "min-width:5rem;");
		right.OpenElement(36, "div");
		right.AddAttribute(37, "class", "progress-bar");
		right.AddAttribute(38, "role", "progressbar");
		// The "0" format rounds for the width, e.g. 25.4 gives "25%", while aria-valuenow gets the
		// unrounded value.
		right.AddAttribute(39, "style", "width: " + progress.ToString("0") + "%");
		right.AddAttribute(40, "aria-valuenow", progress);
		right.AddAttribute(41, "aria-valuemin", "0");
		right.AddAttribute(42, "aria-valuemax", "100");
		right.CloseElement();
		right.CloseElement();
	}

	/// <summary>
	/// Files before the current index show 100, files after it show 0, and the current file shows
	/// the share read, e.g. 262144 of 1048576 bytes gives 25; before its first byte it shows 0.
	/// </summary>
	double GetProgress(int index)
	{
		if (currentProcessingIndex == index && totalBytesRead > 0)
			return 100d * totalBytesRead / SelectedFiles![index].Size();
		if (currentProcessingIndex > index)
			return 100d;
		return 0d;
	}


    // -------------------------------------------------------------------------
    // Events
    // -------------------------------------------------------------------------


	private void BtnDelete_Click(FileDataJson file)
	{
		// Matches by FullName; FileUploadDragDrop_FileListChange keeps names unique, so one entry
		// is dropped.
		SelectedFiles = SelectedFiles!.Where(x => x.FullName != file.FullName).ToList();
	}
	async Task BtnSubmit_Click()
	{
		// Stops a second start, from the button or from UploadStart, while the loop already runs.
		if(state == UploadingState.Uploading) return;
		state = UploadingState.Uploading;

		var chunkSize = 1024 * UploadChunkSizeInKB;

		for (int i = 0; i < SelectedFiles!.Count; i++)
		{
			// Reset before each file so GetProgress shows the new file at 0 until its first chunk
			// is counted.
			totalBytesRead = 0;
			currentProcessingIndex = i;
			var fileData = SelectedFiles[i];

			CurrentProcessingFile = new FileDataJson() { FullName = fileData.FullName };

			do
			{
				// Checked before every chunk, so after a cancel the chunk in flight still
				// completes, then the list is dropped and the picker is enabled again.
				if(state == UploadingState.Cancel) 
				{ 
					Clear(); 
					StateHasChanged();
					return; 
				}

				// A 1200000-byte file with 524288-byte chunks is sent as 524288, 524288 and 151424
				// bytes; a file with no bytes still sends one empty chunk because the test is at
				// the end of the loop.
				CurrentProcessingFile.Data = fileData.Data.Skip((int)totalBytesRead).Take(chunkSize).ToArray();
				totalBytesRead += CurrentProcessingFile.Data.Length;
				// Awaited, so chunks go out one at a time in order, and a cancel click can run
				// during this wait.
				await OnFileUploadPartial.InvokeAsync(CurrentProcessingFile);
				// A parent's render doesn't reach this component, so the bars move only through
				// this one.
				StateHasChanged();
			}
			while (totalBytesRead < fileData.Data.Length);

			// Raised once for each file that was sent completely, with its name.
			await OnFileUploadConpleted.InvokeAsync(fileData.FullName);
		}

		// The state is rendered as Done before the final call with "", which marks the end of the
		// whole batch.
		state = UploadingState.Done;
		StateHasChanged();
		await OnFileUploadConpleted.InvokeAsync("");
	}

	async Task BtnCancel_Click()
	{
		// Only flags the cancel; the upload loop clears the list when it next checks.
		state = UploadingState.Cancel;
		// Receives the name of the file being sent, or null when no file has started.
		await OnFileUploadCancel.InvokeAsync(CurrentProcessingFile?.FullName);
	}
	/// <summary>
	/// Called before each new pick and by the upload loop on cancel, and leaves SelectedFiles null,
	/// so nothing but the picker renders.
	/// </summary>
	void Clear()
	{
		state = UploadingState.None;
		totalBytesRead = 0;
		currentProcessingIndex = 0;
		SelectedFiles = null;
	}

	async Task FileUploadDragDrop_FileListChange(List<FileDataJson> selectedFiles)
	{
		// After Clear the list is null, so a new one starts here.
		if(SelectedFiles == null) SelectedFiles = new List<FileDataJson>();
		foreach (FileDataJson fileToUpload in selectedFiles)
		{
			// A file whose name is already listed is removed and added again at the end, e.g. [a,
			// b] plus [a] gives [b, a].
			FileDataJson? selectedFile = SelectedFiles!.Where(x => x.FullName == fileToUpload.FullName).SingleOrDefault();
			if(selectedFile != null) SelectedFiles!.Remove(selectedFile);

			SelectedFiles!.Add(fileToUpload);
		}
	}


    // -------------------------------------------------------------------------
    // Enum
    // -------------------------------------------------------------------------

	enum UploadingState { None, Uploading, Cancel, Done }
}
