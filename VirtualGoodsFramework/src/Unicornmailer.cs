/*
 * Shows one email in a panel and reports its outcome. ShowMailer fills the from, subject and body
 * fields from one of three sources, hides the close button for assignments, disables world input,
 * brings the panel in and raises OnShown. The button handlers accept or decline an assignment
 * through the email's assignmentManager before Dismiss restores input, dismisses the panel
 * backwards and raises OnDismissed.
 */
using UnityEngine;
using System.Text.RegularExpressions;

public class Unicornmailer : UIBaseWithPanel {
	//
	// Inspector variables
	//
	public UIButton closeButton;
	public SpriteText fromField;
	public SpriteText subjectField;
	public SpriteText bodyField;
	
	public delegate void UnicornmailerEventHandler(Unicornmailer mailer);
	public static event UnicornmailerEventHandler OnShown;
	public static event UnicornmailerEventHandler OnDismissed;
	
	//
	// Member Variables
	//
	
	InteractionInputManager interactionInputManager;
	LocalizationManager localizationManager;

	EmailStruct email;

	Regex subjectRegex;
	Regex fromRegex;
	Regex bodyRegex;
	
	//
	// MonoBehaviour methods
	//
	private void Awake() {
		interactionInputManager = InteractionInputManager.instance;
		localizationManager = LocalizationManager.instance;

		// Lazy patterns take the text between the first matching pair of tags, ignoring case;
		// without RegexOptions.Singleline the dot does not match a newline, so a part spanning
		// lines leaves its field empty.
		subjectRegex = new Regex("<s>(.*?)</s>",RegexOptions.IgnoreCase);
		fromRegex = new Regex("<f>(.*?)</f>",RegexOptions.IgnoreCase);
		bodyRegex = new Regex("<b>(.*?)</b>",RegexOptions.IgnoreCase);
	}

	//
	// Member Functions
	//
	public void ShowMailer(EmailStruct email) {
		this.email = email;
		// A positive emailId takes priority: the text comes from the localized string parsed by
		// tags, even for an assignment.
		if (email.emailId > 0) {
			string emailXML = localizationManager.Get(email.emailId);

			Match m = subjectRegex.Match(emailXML);
			subjectField.Text = m.Success ? m.Groups[1].Value : string.Empty;
		
			m = fromRegex.Match(emailXML);
			fromField.Text = m.Success ? m.Groups[1].Value : string.Empty;
		
			m = bodyRegex.Match(emailXML);
			bodyField.Text = m.Success ? m.Groups[1].Value : string.Empty;
		} else if (email.type == EmailStruct.TypeEnum.Assignment) {
			this.fromField.Text = email.assignmentDef.fromField;
			this.subjectField.Text = email.assignmentDef.subjectField;
			string body = email.assignmentDef.bodyField;
			// Placeholders become the assignment's rewards, for example xpReward 50 turns
			// "${xpreward}" into "50".
			body = body.Replace("${xpreward}", email.assignmentDef.xpReward.ToString());
			body = body.Replace("${coinreward}", email.assignmentDef.coinReward.ToString());
			this.bodyField.Text = body;
		} else {
			this.subjectField.Text = email.subject;
			this.fromField.Text = email.fromWho;
			this.bodyField.Text = email.body;
		}

		closeButton.Hide(email.IsAssignment);
		interactionInputManager.enabled = false;
		panelManager.BringIn(panel);
		if (OnShown != null) {
			OnShown(this);
		}
	}

	//
	// Event Handlers
	//
	private void OnButtonClose() {
		if (email.IsAssignment) {
			email.assignmentManager.DeclineAssignment(email.assignmentDef);
		}
		Dismiss();
	}

	private void OnButtonAccept() {
		email.assignmentManager.AcceptAssignment(email.assignmentDef);
		Dismiss();
	}

	private void OnButtonDecline() {
		email.assignmentManager.DeclineAssignment(email.assignmentDef);
		Dismiss();
	}

	private void Dismiss() {
		interactionInputManager.enabled = true;
		panelManager.Dismiss(UIPanelManager.MENU_DIRECTION.Backwards);
		if (OnDismissed != null) {
			OnDismissed(this);
		}
	}
}
