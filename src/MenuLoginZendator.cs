/*
 * A login menu with three panels (login, register and forgot password), one shown at a time, whose
 * buttons send requests to PlayerAccount. A spinner is shown while a request runs, and each result
 * or error callback hides it. Successful results go through OnCancel, which goes from register or
 * forgot-password back to login, or closes the menu from the login panel. Every error writes its
 * message into all three status labels.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuLoginZendator : Menu
{
    public Text labelUserName;

    public RectTransform panelRegister;
    public RectTransform panelLogin;
    public RectTransform panelForgotPassword;

    public InputField inputLoginUserName;
    public InputField inputLoginPassword;

    public InputField inputRegisterUserName;
    public InputField inputRegisterPassword;
    public InputField inputRegisterEMail;

    public InputField inputForgotPasswordEMail;

    public Text labelStatusLogin;
    public Text labelStatusRegister;
    public Text labelStatusForgotPassword;

    public RectTransform panelLoginFacebook;
    public RectTransform panelLoginGooglePlay;
    public RectTransform panelLoginGameCenter;

    public override void Awake()
    {
        base.Awake();

    }

    public override void OnMenuOpen()
    {
        base.OnMenuOpen();
        ShowLogin();
    }

    public override void OnMenuClosed()
    {
        base.OnMenuClosed();
    }

    public void OnBackClicked()
    {
        GameEngineSingleton<GameEngineAudio>.Instance.Click();
        menuManager.BackMenu();
    }

    /// <summary>
    /// Google Play and Game Center are both hidden and then Google Play is turned back on, so
    /// Google Play shows, Game Center stays hidden, and Facebook follows the build's SDK flag.
    /// </summary>
    public void ShowLogin()
    {
        panelRegister.gameObject.SetActive(false);
        panelForgotPassword.gameObject.SetActive(false);
        panelLogin.gameObject.SetActive(true);

        panelLoginGooglePlay.gameObject.SetActive(false);
        panelLoginGameCenter.gameObject.SetActive(false);

        panelLoginGooglePlay.gameObject.SetActive(true);
        panelLoginFacebook.gameObject.SetActive(GameEngine.buildConfiguration.isFacebookSDKSupported);
        labelStatusLogin.text = string.Empty;
    }

    public void ShowRegister()
    {
        panelLogin.gameObject.SetActive(false);
        panelForgotPassword.gameObject.SetActive(false);
        panelRegister.gameObject.SetActive(true);
        labelStatusRegister.text = string.Empty;
    }

    public void ShowForgotPassword()
    {
        panelLogin.gameObject.SetActive(false);
        panelForgotPassword.gameObject.SetActive(true);
        panelRegister.gameObject.SetActive(false);
        labelStatusForgotPassword.text = string.Empty;
    }

    public void OnLinkZendatorID()
    {
    }

    public void OnShowRegisterPanel()
    {
        GameEngineSingleton<GameEngineAudio>.Instance.Click();
        ShowRegister();
    }

    public void OnShowLoginPanel()
    {
        GameEngineSingleton<GameEngineAudio>.Instance.Click();
        ShowLogin();
    }

    public void OnShowForgotPasswordPaneFl()
    {
        GameEngineSingleton<GameEngineAudio>.Instance.Click();
        ShowForgotPassword();
    }

    /// <summary>
    /// Shows the spinner before the request; OnLoginResult and OnLoginError both hide it.
    /// </summary>
    public void OnLogin()
    {
        ShowSpinner();
        GameEngineSingleton<PlayerAccount>.Instance.LoginWithZendatorID(inputLoginUserName.text, inputLoginPassword.text, OnLoginResult, OnLoginError);
    }

    public void OnRegister()
    {
        ShowSpinner();
        GameEngineSingleton<PlayerAccount>.Instance.AddZendatorID(inputRegisterUserName.text, inputRegisterPassword.text, inputRegisterEMail.text, OnAddZendatorIDResult, OnLoginError);
    }

    /// <summary>
    /// Starts no spinner, although both callbacks call HideSpinner.
    /// </summary>
    public void OnSend()
    {
        GameEngineSingleton<PlayerAccount>.Instance.SendRecoveryMail(inputForgotPasswordEMail.text, OnSendRecoveryMailResult, OnLoginError);
    }

    public void OnCancel()
    {

        // Cancels a pending delayed OnCancel from OnSendRecoveryMailResult, so pressing Cancel by
        // hand does not lead to a second, late call.
        CancelInvoke("OnCancel");

        GameEngineSingleton<GameEngineAudio>.Instance.Click();
        if (panelForgotPassword.gameObject.activeSelf)
        {
            ShowLogin();
        }
        else if (panelRegister.gameObject.activeSelf)
        {
            ShowLogin();
        }
        else
        {
            menuManager.PopMenu();
        }
    }

    /// <summary>
    /// Starting on the register panel, OnCancel goes back to login and PopMenu then closes the
    /// menu.
    /// </summary>
    public void OnAddZendatorIDResult(GameEnginePlayerAccountAddZendatorIDResult result)
    {
        HideSpinner();
        OnCancel();
        menuManager.PopMenu();
    }

    /// <summary>
    /// The request starts from the login panel, so OnCancel pops the menu.
    /// </summary>
    public void OnLoginResult(GameEnginePlayerAccountLoginResult result)
    {
        HideSpinner();
        OnCancel();
    }

    /// <summary>
    /// The status text stays visible for 1 second before OnCancel goes back to the login panel.
    /// </summary>
    public void OnSendRecoveryMailResult(GameEnginePlayerAccountSendRecoveryMailResult result)
    {
        HideSpinner();
        Invoke("OnCancel", 1.0f);
        labelStatusForgotPassword.text = "Recovery mail sent";
    }

    /// <summary>
    /// Every request uses this handler, so the message goes into all three labels; each Show method
    /// clears its own label when it opens.
    /// </summary>
    public void OnLoginError(GameEnginePlayerAccountError error)
    {
        HideSpinner();
        labelStatusLogin.text = error.errorMessage;
        labelStatusRegister.text = error.errorMessage;
        labelStatusForgotPassword.text = error.errorMessage;
    }

    public void OnLoginFacebook()
    {
        ShowSpinner();
        GameEngineSingleton<PlayerAccount>.Instance.LoginWithFacebook(OnLoginResult, OnLoginError);
    }

    /// <summary>
    /// Authenticates first if needed, then logs in; an authentication failure string is wrapped
    /// into an account error for OnLoginError.
    /// </summary>
    public void OnLoginGooglePlay()
    {
        ShowSpinner();
        if (!GameEngineSingleton<GameEngineGameCenter>.Instance.IsAuthenticated())
        {
            GameEngineSingleton<GameEngineGameCenter>.Instance.Authenticate(delegate ()
            {
                GameEngineSingleton<PlayerAccount>.Instance.LoginWithGooglePlay(OnLoginResult, OnLoginError);
            }, delegate (string error)
            {
                OnLoginError(new GameEnginePlayerAccountError() { errorMessage = error });
            });
        }
        else
        {
            GameEngineSingleton<PlayerAccount>.Instance.LoginWithGooglePlay(OnLoginResult, OnLoginError);
        }
    }

    public void OnLoginGameCenter()
    {

    }
}
