/*
 * The signature for reporting an item's progress by id, with a callback that receives a bool
 * outcome.
 */
using System;

namespace GooglePlayGames
{
    internal delegate void ReportProgress(string id,
        double progress, Action<bool> callback);
}
