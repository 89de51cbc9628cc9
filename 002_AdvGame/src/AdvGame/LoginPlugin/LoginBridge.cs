/*
 * Lets a login form ask an outside platform to show its login and passes the platform's answer
 * back to that form. OnShowPlatformLogin must come first, since SuccessLogin does nothing until a
 * form is stored.
 */
using System;
using AdvGame;
using AdvGame.View.Forms;
using Adventure.Client.Entity.Common;
using UnityEngine;

namespace AdvGame.LoginPlugin
{
    public class LoginBridge : MonoBehaviour
    {
        private FrmLogin m_loginForm;

        internal void OnShowPlatformLogin(FrmLogin loginFrm)
        {
            m_loginForm = loginFrm;
            if (ShowPlatformLogin != null)
            {
                ShowPlatformLogin(this, EventArgs.Empty);
            }
        }

        public event EventHandler<EventArgs> ShowPlatformLogin;

        public void SuccessLogin(PlatformTypes type, string name, string takon)
        {
            if (m_loginForm != null)
            {
                m_loginForm.SuccessLogin(type, name, takon);
            }
        }
    }
}
