/*
 * Defines the contract for an ad source and a base class holding the host MonoBehaviour and the
 * success and failure events. A subclass overrides Request, starts its download and reports back
 * through Success or Fail. Those two methods call the subscribed handlers only when there are any.
 * The base Request does nothing.
 */
using System;
using UnityEngine;

namespace Adman
{
    public interface IAdmanSource
    {
        void Request(AdmanId id, UserId uid, string preview);

        event OnErrorDelegate OnFail;
        event OnSuccessDelegate OnSuccess;
    }

    public abstract class AdmanSource : IAdmanSource
    {
        public readonly MonoBehaviour parent;

        public AdmanSource(MonoBehaviour parent)
        {
            this.parent = parent;
        }

        /// <summary>
        /// Puts the response URL into a JavaScript snippet and runs it in the hosting page through
        /// Application.ExternalEval. Replace fills the placeholders instead of string.Format
        /// because the script's own braces would break Format.
        /// </summary>
        protected void SetCookie(WWW req)
        {
            string cookieScript = @"if (!window.jQuery) {
                var request = new XMLHttpRequest ();
                request.withCredentials = true;
                request.open ('GET', '{0}', false );
                request.send ();
                } else { $.get ('{1}'); }";

            // Backslashes are doubled before quotes are escaped, so the backslashes added for
            // quotes are not doubled again. For example, it's becomes it\'s inside the
            // single-quoted strings.
            string escapedUrl = req.url == null ? null : req.url.Replace("\\", "\\\\").Replace("'", "\\'");
            cookieScript = cookieScript.Replace("{0}", escapedUrl);
            cookieScript = cookieScript.Replace("{1}", escapedUrl);
            Application.ExternalEval(cookieScript);
        }

        public void Success(AdmanData d)
        {
            if (this.onSuccess != null)
                this.onSuccess(d);
        }

        public void Fail(string msg)
        {
            if (this.onFail != null)
                this.onFail(msg);
        }

        public virtual void Request(AdmanId id, UserId uid, string preview)
        {
        }

        private event OnErrorDelegate onFail;
        public event OnErrorDelegate OnFail
        {
            add { onFail += value; }
            remove { onFail -= value; }
        }

        private event OnSuccessDelegate onSuccess;
        public event OnSuccessDelegate OnSuccess
        {
            add { onSuccess += value; }
            remove { onSuccess -= value; }
        }
    }
}
