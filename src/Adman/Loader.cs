/*
 * Runs Unity WWW downloads as coroutines on a host MonoBehaviour and reports each finished
 * download to listeners. Get stores the URL and method and starts Request, which waits for the
 * download and then hands it to ProcessResponse. ProcessResponse always raises OnResponse first,
 * then either OnFail or OnSuccess. DoCall repeats the last stored URL, so Get or Request(string,
 * RequestMethod) must have run before it.
 */
using System.Collections;
using UnityEngine;

namespace Adman
{
    public class Loader
    {
        public delegate void OnFailDelegate(string msg);

        public delegate void OnResponseDelegate(WWW el);

        public delegate void OnSuccessDelegate(WWW el);

        private string url;

        private RequestMethod method;

        private MonoBehaviour parent;

        public Loader(MonoBehaviour parent)
        {
            this.parent = parent;
        }

        /// <summary>
        /// Starts with a no-op handler, so the event is never null and callers need no subscriber.
        /// </summary>
        private event OnResponseDelegate onResponse = (WWW a) => { };
        public event OnResponseDelegate OnResponse
        {
            add { onResponse += value; }
            remove { onResponse -= value; }
        }

        private event OnFailDelegate onFail;
        public event OnFailDelegate OnFail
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

        /// <summary>
        /// Stores url and method so that a later DoCall can replay the same request.
        /// </summary>
        public IEnumerator Request(string url, RequestMethod method)
        {
            this.url = url;
            this.method = method;
            WWW request = new WWW(url);

            yield return request;
            ProcessResponse(request);
        }

        public IEnumerator Request(WWW request)
        {
            yield return request;
            ProcessResponse(request);
        }

        public void Get(string url)
        {
            this.parent.StartCoroutine(this.Request(url, RequestMethod.GET));
        }

        private void RunRequest(string url)
        {
            WWW request = null;
            // The switch compares the method's lowercase id: only "post" (RequestMethod.POST)
            // sends a form, and every other value falls back to a plain GET.
            switch (this.method.ToString())
            {
                case "post":
                    // Passing a form, even an empty one, makes WWW send the request as POST.
                    request = new WWW(url, new WWWForm());
                    break;
                default:
                    request = new WWW(url);
                    break;
            }

            this.parent.StartCoroutine(Request(request));
        }

        private void ProcessResponse(WWW request)
        {
            Debug.Log(string.Format("Request response: Status: {0}, Url:  {1}", request.progress, request.url));
            if (onResponse != null)
                onResponse(request);

            // Failure is judged only by a non-empty error string, and the same WWW goes to
            // OnResponse whichever branch follows.
            if (!string.IsNullOrEmpty(request.error))
            {
                if (onFail != null)
                    onFail(string.Format("Failed to open url: {0}", request.error));
            }
            else
            {
                if (onSuccess != null)
                    onSuccess(request);
            }
        }

        public void DoCall()
        {
            RunRequest(this.url);
        }
    }
}
