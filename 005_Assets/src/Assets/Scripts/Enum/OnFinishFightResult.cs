/*
 * Callback signature receiving fight reward items and an integer share response.
 */
using System.Collections.Generic;

public delegate void OnFinishFightResult(List<InvGameItem> items, int shareResponse);
