// Stand-in for the Facebook SDK: the results its dialogs and requests answer with.
using System.Collections.Generic;

namespace Facebook.Unity
{
    public interface IResult
    {
        string Error { get; }
        string RawResult { get; }
        bool Cancelled { get; }
    }

    /// <summary>
    /// Unlike the SDK's ILoginResult, this one carries no AccessToken, so the token is read from
    /// AccessToken.CurrentAccessToken.
    /// </summary>
    public interface ILoginResult : IResult
    {
    }

    public interface IAppInviteResult : IResult
    {
    }

    public interface IAppRequestResult : IResult
    {
        IEnumerable<string> To { get; }
    }

    public interface IShareResult : IResult
    {
        string PostId { get; }
    }

    public interface IGraphResult : IResult
    {
    }

    public interface IAppLinkResult : IResult
    {
    }

    internal sealed class Result : ILoginResult, IAppInviteResult, IAppRequestResult, IShareResult, IGraphResult, IAppLinkResult
    {
        public string Error { get; set; }
        public string RawResult { get; set; }
        public bool Cancelled { get; set; }
        public IEnumerable<string> To { get; set; }
        public string PostId { get; set; }
    }
}
