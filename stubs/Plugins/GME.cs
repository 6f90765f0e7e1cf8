// Stands in for the GME voice SDK (GME): room, mic and speaker state, voice messages as files; no sound device.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

namespace GME
{
    public static class QAVError
    {
        public const int OK = 0;
    }

    public enum ITMGRoomType { ITMG_ROOM_TYPE_FLUENCY = 1, ITMG_ROOM_TYPE_STANDARD = 2, ITMG_ROOM_TYPE_HIGHQUALITY = 3 }

    public static class EndpointsUpdateInfoEvent
    {
        public const int QAV_EVENT_ID_ENDPOINT_ENTER = 1;
        public const int QAV_EVENT_ID_ENDPOINT_EXIT = 2;
        public const int QAV_EVENT_ID_ENDPOINT_HAS_CAMERA_VIDEO = 3;
        public const int QAV_EVENT_ID_ENDPOINT_NO_CAMERA_VIDEO = 4;
        public const int QAV_EVENT_ID_ENDPOINT_HAS_AUDIO = 5;
        public const int QAV_EVENT_ID_ENDPOINT_NO_AUDIO = 6;
    }

    public static class QAVAuthBuffer
    {
        /// <summary>
        /// Joins the four values as plain UTF-8 text with no signing, unlike the SDK, which builds
        /// an encrypted authentication buffer from the key.
        /// </summary>
        public static byte[] GenAuthBuffer(int appId, string roomId, string openId, string key) =>
            Encoding.UTF8.GetBytes(appId + "|" + roomId + "|" + openId + "|" + key);
    }

    public class ITMGContext
    {
        internal const int ErrNotInit = 1101, ErrFile = 4101, ErrTooShort = 4103, ErrFileId = 12292;
        static readonly ITMGContext instance = new ITMGContext();
        internal readonly Queue<Action> pending = new Queue<Action>();
        readonly ITMGAudioCtrl audio = new ITMGAudioCtrl();
        readonly ITMGPTT ptt;

        public event Action<int, string> OnEnterRoomCompleteEvent;
        public event Action OnExitRoomCompleteEvent;
        public event Action<int, int, string[]> OnEndpointsUpdateInfoEvent;

        public string OpenId { get; private set; }
        public string RoomId { get; private set; }

        ITMGContext() => ptt = new ITMGPTT(this);

        public static ITMGContext GetInstance() => instance;

        internal static T Live<T>(T handler) where T : Delegate =>
            (T)Delegate.Combine(Array.FindAll(handler?.GetInvocationList() ?? new Delegate[0], d => !(d.Target is UnityEngine.Object o) || o != null));

        // The context lives for the process; handlers of objects destroyed since (a game restarted in process) are dropped.
        public int Init(string appId, string openId)
        {
            OnEnterRoomCompleteEvent = Live(OnEnterRoomCompleteEvent);
            OnExitRoomCompleteEvent = Live(OnExitRoomCompleteEvent);
            OnEndpointsUpdateInfoEvent = Live(OnEndpointsUpdateInfoEvent);
            ptt.DropDead();
            // appId is ignored here, so any app id initialises; only openId is kept.
            OpenId = openId;
            return QAVError.OK;
        }

        public void Poll()
        {
            ptt.Tick();
            while (pending.Count > 0) pending.Dequeue()();
        }

        public int EnterRoom(string roomId, ITMGRoomType roomType, byte[] authBuffer)
        {
            if (OpenId == null)
            {
                pending.Enqueue(() => OnEnterRoomCompleteEvent?.Invoke(ErrNotInit, "not initialised"));
                return ErrNotInit;
            }
            // roomType and authBuffer are ignored, so any buffer enters; as in the SDK, the
            // results arrive only when Poll runs.
            RoomId = roomId;
            pending.Enqueue(() => OnEnterRoomCompleteEvent?.Invoke(QAVError.OK, ""));
            pending.Enqueue(() => OnEndpointsUpdateInfoEvent?.Invoke(EndpointsUpdateInfoEvent.QAV_EVENT_ID_ENDPOINT_ENTER, 1, new[] { OpenId }));
            return QAVError.OK;
        }

        public bool IsRoomEntered() => RoomId != null;

        public int ExitRoom()
        {
            if (RoomId == null) return QAVError.OK;
            RoomId = null;
            audio.EnableMic(false);
            audio.EnableSpeaker(false);
            pending.Enqueue(() => OnExitRoomCompleteEvent?.Invoke());
            return QAVError.OK;
        }

        public ITMGAudioCtrl GetAudioCtrl() => audio;

        public ITMGPTT GetPttCtrl() => ptt;
    }

    public class ITMGAudioCtrl
    {
        public bool MicEnabled { get; private set; }
        public bool SpeakerEnabled { get; private set; }
        public HashSet<string> BlackList { get; } = new HashSet<string>();

        /// <summary>
        /// Mic and speaker are only flags here; no audio device is opened or played.
        /// </summary>
        public int EnableMic(bool enable) { MicEnabled = enable; return QAVError.OK; }
        public int EnableSpeaker(bool enable) { SpeakerEnabled = enable; return QAVError.OK; }
        public int AddAudioBlackList(string openId) { BlackList.Add(openId); return QAVError.OK; }
        public int RemoveAudioBlackList(string openId) { BlackList.Remove(openId); return QAVError.OK; }
    }

    // A voice message is a file holding its length in ms; its file id carries that length, so any client can "download" it.
    public class ITMGPTT
    {
        const int MinLength = 1000;
        readonly ITMGContext context;
        byte[] authBuffer;
        int maxLength = 60000;
        string recordPath, playPath;
        float recordStart, playEnd;

        public event Action<int, string> OnRecordFileComplete;
        public event Action<int, string, string> OnUploadFileComplete;
        public event Action<int, string, string> OnDownloadFileComplete;
        public event Action<int, string> OnPlayFileComplete;

        internal ITMGPTT(ITMGContext context) => this.context = context;

        public int ApplyPTTAuthbuffer(byte[] buffer) { authBuffer = buffer; return QAVError.OK; }

        public int SetMaxMessageLength(int ms) { maxLength = ms; return QAVError.OK; }

        public int StartRecording(string filePath)
        {
            if (authBuffer == null) return ITMGContext.ErrNotInit;
            recordPath = filePath;
            recordStart = Time.time;
            return QAVError.OK;
        }

        public int StopRecording()
        {
            string path = recordPath;
            if (path == null) return ITMGContext.ErrFile;
            recordPath = null;
            int ms = Math.Min(maxLength, (int)((Time.time - recordStart) * 1000));
            // No sound is captured: the file holds only the elapsed milliseconds, capped at
            // maxLength, e.g. 2.5 s writes 2500, while under 1 s gives the too-short code and no
            // file.
            int code = ms < MinLength ? ITMGContext.ErrTooShort : Write(path, ms);
            context.pending.Enqueue(() => OnRecordFileComplete?.Invoke(code, path));
            return QAVError.OK;
        }

        public int UploadRecordedFile(string filePath)
        {
            int ms = GetVoiceFileDuration(filePath);
            // Nothing is uploaded; the id is built locally, e.g. ptt:2500:msg for msg.dat, and
            // DownloadRecordedFile rebuilds the file from it.
            string fileId = ms > 0 ? "ptt:" + ms + ":" + Path.GetFileNameWithoutExtension(filePath) : "";
            context.pending.Enqueue(() => OnUploadFileComplete?.Invoke(ms > 0 ? QAVError.OK : ITMGContext.ErrFile, filePath, fileId));
            return QAVError.OK;
        }

        public int DownloadRecordedFile(string fileId, string downloadFilePath)
        {
            string[] parts = (fileId ?? "").Split(':');
            int code = parts.Length == 3 && parts[0] == "ptt" && int.TryParse(parts[1], out int ms) ? Write(downloadFilePath, ms) : ITMGContext.ErrFileId;
            context.pending.Enqueue(() => OnDownloadFileComplete?.Invoke(code, downloadFilePath, fileId));
            return QAVError.OK;
        }

        public int PlayRecordedFile(string filePath)
        {
            int ms = GetVoiceFileDuration(filePath);
            if (ms <= 0)
            {
                context.pending.Enqueue(() => OnPlayFileComplete?.Invoke(ITMGContext.ErrFile, filePath));
                return ITMGContext.ErrFile;
            }
            playPath = filePath;
            playEnd = Time.time + ms / 1000f;
            return QAVError.OK;
        }

        public int StopPlayFile()
        {
            playPath = null;
            return QAVError.OK;
        }

        public int GetVoiceFileDuration(string filePath) =>
            File.Exists(filePath) && int.TryParse(File.ReadAllText(filePath), out int ms) ? ms : 0;

        internal void DropDead()
        {
            OnRecordFileComplete = ITMGContext.Live(OnRecordFileComplete);
            OnUploadFileComplete = ITMGContext.Live(OnUploadFileComplete);
            OnDownloadFileComplete = ITMGContext.Live(OnDownloadFileComplete);
            OnPlayFileComplete = ITMGContext.Live(OnPlayFileComplete);
        }

        internal void Tick()
        {
            if (playPath == null || Time.time < playEnd) return;
            string path = playPath;
            playPath = null;
            OnPlayFileComplete?.Invoke(QAVError.OK, path);
        }

        static int Write(string path, int ms)
        {
            try
            {
                Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
                File.WriteAllText(path, ms.ToString());
                return QAVError.OK;
            }
            catch (IOException)
            {
                return ITMGContext.ErrFile;
            }
        }
    }
}
