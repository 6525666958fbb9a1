/*
 * A login and register window that hands account work to PlayFabHandler. Awake wires the buttons.
 * Start restores the remember-me toggle and the saved email from PlayerPrefs. Register checks only
 * that the two passwords match before sending email, password and username. Login saves or clears
 * the email first. The public callbacks switch back to login after registration or hide the window
 * for character creation.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class PlayFabWindow : MonoBehaviour
{
	[Header("Register Panel")]
	[SerializeField] private GameObject registerPanel;
	[SerializeField] private TMP_InputField InputF_Email;
	[SerializeField] private TMP_InputField InputF_Username;
	[SerializeField] private TMP_InputField InputF_Password1;
	[SerializeField] private TMP_InputField InputF_Password2;
	[SerializeField] private Button Button_CreateAccount;
	[SerializeField] private Button Button_BackToLogin;
	
	[Header("Logged in Panel")]
	[SerializeField] private TMP_InputField InputF_DisplayName;

	[Header("Login Panel")]
	[SerializeField] private GameObject loginPanel;
	[SerializeField] private InputField InputF_Email_Login;
	[SerializeField] private TMP_InputField InputF_Password_Login;
	[SerializeField] private Button Button_Login;
	[SerializeField] private Button Button_Register;
	[SerializeField] private Toggle Toggle_RememberMe;


	[Header("Guest")]
	[SerializeField] private Button Button_Guest;
	
	
	private CanvasGroup canvasGroup;
	
	
	private void Start()
	{
		// The listener is added before the toggle is restored, so restoring a changed value writes
		// it back to PlayerPrefs.
		Toggle_RememberMe.onValueChanged.AddListener((value) =>
		{
			PlayerPrefs.SetString("RememberMe", value.ToString());
		});
		
		// A missing key reads as "" and bool.ToString gives "True" or "False", so on first run the
		// toggle is off.
		if (PlayerPrefs.GetString("RememberMe") == "True")
		{
			Toggle_RememberMe.isOn = true;
		}
		else
		{
			Toggle_RememberMe.isOn = false;
		}
		
		// The password read here is always "", because both login branches store it empty.
		if (PlayerPrefs.GetString("Email") != "")
		{
			InputF_Email_Login.text = PlayerPrefs.GetString("Email");
			InputF_Password_Login.text = PlayerPrefs.GetString("Password");
		}
	}


	private void Awake()
	{
		canvasGroup = GetComponent<CanvasGroup>();
        canvasGroup.alpha = 1;

		Button_CreateAccount.onClick.AddListener(OnCreateAccountClick);
		Button_Login.onClick.AddListener(OnLoginClick);
		Button_Guest.onClick.AddListener(OnPlayAsGuestClick);
		Button_Register.onClick.AddListener(OnRegisterClick);
		Button_BackToLogin.onClick.AddListener(() =>
		{
			loginPanel.SetActive(true);
			registerPanel.SetActive(false);
		});
	}


	private void OnRegisterClick()
	{
		loginPanel.SetActive(false);
		registerPanel.SetActive(true);
	}


	private void OnCreateAccountClick()
	{
		// On a mismatch the error status is shown and nothing is sent.
		if (InputF_Password1.text != InputF_Password2.text)
		{
			StatusText.Instance.StatusTextSet("Passwords do not match", StatusType.Error);

			Debug.Log("Passwords do not match");
			return;
		}
		PlayFabHandler.Instance.OnRegisterPlayFab(InputF_Email.text, InputF_Password1.text, InputF_Username.text);
	}


	private void OnLoginClick()
	{
		// REMEMBER ME: only the email is kept; the password is never saved on the device.
		if (Toggle_RememberMe.isOn)
		{
			PlayerPrefs.SetString("Email", InputF_Email_Login.text);
			PlayerPrefs.SetString("Password", "");
		}
		else
		{
			PlayerPrefs.SetString("Email", "");
			PlayerPrefs.SetString("Password", "");
		}

		PlayFabHandler.Instance.OnLoginPlayFab(InputF_Email_Login.text, InputF_Password_Login.text);
	}


	private void OnPlayAsGuestClick()
	{
		PlayFabHandler.Instance.OnGuestLogin();
	}


	public void OnRegisterSuccess(string mail)
	{
		InputF_Email_Login.text = mail;
		// The new account's email is filled in for login and the password field is cleared.
		InputF_Password_Login.text = "";

		loginPanel.SetActive(true);
		registerPanel.SetActive(false);
	}


	public void OnCharacterCreation()
    {
		canvasGroup.alpha = 0;
    }
}
