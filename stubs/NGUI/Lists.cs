// Stand-in for the NGUI toolkit: scroll bar, draggable camera, drag helpers and grid (headless).
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIScrollBar : MonoBehaviour {
	public float scrollValue;
	public float barSize = 1f;
}

public class UIDraggableCamera : MonoBehaviour {
	public Vector2 scale = new Vector2(1f, 1f);
}

public class UIDragCamera : MonoBehaviour {
	public UIDraggableCamera draggableCamera;
}

public class UIDragPanelContents : MonoBehaviour {
}

// repositionNow lays the active children out by name on the next Update, one cell apart.
public class UIGrid : MonoBehaviour {
	public enum Arrangement { Horizontal, Vertical }

	public Arrangement arrangement = Arrangement.Horizontal;
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public bool repositionNow;

	public void Update() {
		if (!repositionNow) return;
		repositionNow = false;
		var children = new List<Transform>();
		foreach (Transform t in GetComponentsInChildren(typeof(Transform)))
			if (t.parent == transform) children.Add(t);
		children.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
		for (int i = 0; i < children.Count; i++) {
			float z = children[i].localPosition.z;
			children[i].localPosition = arrangement == Arrangement.Horizontal
				? new Vector3(i * cellWidth, 0f, z) : new Vector3(0f, -i * cellHeight, z);
		}
	}
}
