/*
 * Consumer side of a typed promise. The Then overloads chain work after resolution, either
 * converting the value or returning a new promise; Catch handles rejection and Done ends a chain.
 * ThenAll and ThenRace fan out to several promises.
 */
using System;
using System.Collections.Generic;

namespace ZenvoRix.Promises {
    public interface IPromise<TPromised>
    {
        IPromise<TPromised> WithName(string name);

        void Done(Action<TPromised> onResolved, Action<Exception> onRejected);
        void Done(Action<TPromised> onResolved);
        void Done();

        IPromise<TPromised> Catch(Action<Exception> onRejected);

        //-- Then: execute when previous one resolved
        IPromise<ConvertedT> Then<ConvertedT>(Func<TPromised, IPromise<ConvertedT>> onResolved);
        IPromise Then(Func<TPromised, IPromise> onResolved);
        IPromise<TPromised> Then(Action<TPromised> onResolved);

        //-- Then with OnRejected: additionally receives rejections
        IPromise<ConvertedT> Then<ConvertedT>(Func<TPromised, IPromise<ConvertedT>> onResolved, Action<Exception> onRejected);
        IPromise Then(Func<TPromised, IPromise> onResolved, Action<Exception> onRejected);
        IPromise<TPromised> Then(Action<TPromised> onResolved, Action<Exception> onRejected);

        //-- Transform: same as then but will convert the promised value.
        IPromise<ConvertedT> Then<ConvertedT>(Func<TPromised, ConvertedT> transform);

        /// <summary>
        /// Marked obsolete with a warning only, so existing callers still compile; the Then
        /// overload that takes Func&lt;TPromised, ConvertedT&gt; has the same signature.
        /// </summary>
        [System.Obsolete("Use Then instead")]
        IPromise<ConvertedT> Transform<ConvertedT>(Func<TPromised, ConvertedT> transform);

        /// <summary>
        /// ThenAll yields every converted value as an IEnumerable, while ThenRace below yields a
        /// single ConvertedT.
        /// </summary>
        IPromise<IEnumerable<ConvertedT>> ThenAll<ConvertedT>(Func<TPromised, IEnumerable<IPromise<ConvertedT>>> chain);
        IPromise ThenAll(Func<TPromised, IEnumerable<IPromise>> chain);

        IPromise<ConvertedT> ThenRace<ConvertedT>(Func<TPromised, IEnumerable<IPromise<ConvertedT>>> chain);
        IPromise ThenRace(Func<TPromised, IEnumerable<IPromise>> chain);
    }
}
