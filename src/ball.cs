using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ball : MonoBehaviour {

    public bool isChainBall, isSpiderBall;

    #region Near balls

    // The other balls in the scene that touch this one: a ball is one unit across.
    public List<GameObject> nearBalls => FindObjectsOfType<ball>()
        .Where(item => item != this && Vector3.Distance(item.transform.position, transform.position) < 1.1f)
        .Select(item => item.gameObject).ToList();

    #endregion
}
