// Stand-in for UnityEngine.WWW: a real HTTP GET through HttpClient, only to the loopback addresses that GAME_HOSTS maps the game's hosts to; any other host fails at once as with no network.
using System;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
    // The request starts in the constructor. A coroutine that yields the WWW waits, on the frame
    // that next checks it, until the answer is in (at most the 15 s request timeout), so it goes
    // on one frame later whatever the speed of the machine and of the frame loop. error is null on
    // success, "<code> <reason>" for an HTTP error status (text then holds the body), and a message
    // when nothing came back.
    public class WWW : CustomYieldInstruction, IDisposable
    {
        private static readonly HttpClient s_Client = new HttpClient(new HttpClientHandler { UseProxy = false, AllowAutoRedirect = false })
        {
            Timeout = TimeSpan.FromSeconds(15),
        };

        private readonly Task m_Task;

        private readonly CancellationTokenSource m_Cancel = new CancellationTokenSource();

        private byte[] m_Bytes = new byte[0];

        private string m_Error;

        private volatile bool m_Done;

        public WWW(string url)
        {
            string mapped = GameHosts.Map(url);
            if (mapped == null)
            {
                m_Error = "Cannot resolve destination host";
                m_Done = true;
                return;
            }
            m_Task = Fetch(mapped);
        }

        private async Task Fetch(string url)
        {
            try
            {
                using (HttpResponseMessage response = await s_Client.GetAsync(url, m_Cancel.Token).ConfigureAwait(false))
                {
                    m_Bytes = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                    if (!response.IsSuccessStatusCode)
                    {
                        m_Error = (int)response.StatusCode + " " + response.ReasonPhrase;
                    }
                }
            }
            catch (OperationCanceledException)
            {
                m_Error = m_Cancel.IsCancellationRequested ? "Request aborted" : "Request timeout";
            }
            catch (Exception e)
            {
                m_Error = e.InnerException != null ? e.InnerException.Message : e.Message;
            }
            finally
            {
                m_Done = true;
            }
        }

        public string error
        {
            get { return m_Done ? m_Error : null; }
        }

        public string text
        {
            get { return m_Done ? Encoding.UTF8.GetString(m_Bytes) : ""; }
        }

        public override bool keepWaiting
        {
            get
            {
                if (!m_Done && m_Task != null)
                {
                    try
                    {
                        m_Task.Wait(TimeSpan.FromSeconds(20));
                    }
                    catch (AggregateException)
                    {
                    }
                }
                return !m_Done;
            }
        }

        public void Dispose()
        {
            if (!m_Done)
            {
                m_Cancel.Cancel();
            }
        }

        // Uri escaping, with a space as '+' as Unity writes it.
        public static string EscapeURL(string s)
        {
            return s == null ? null : Uri.EscapeDataString(s).Replace("%20", "+");
        }

        public static string UnEscapeURL(string s)
        {
            return s == null ? null : Uri.UnescapeDataString(s.Replace('+', ' '));
        }
    }
}
