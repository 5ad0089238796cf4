/*
 * Two UI pieces for cut-out effects. Hole is a Mask whose raycast, while active, accepts only
 * points outside its rectangle, so input passes through the opening. HoleImage replaces the
 * stencil material when it sits under a mask and has no active Mask of its own, drawing only where
 * the stencil differs from its depth bits, the inverse of normal masked drawing; its raycast
 * accepts points inside its rectangle.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.Rendering;
using UnityEngine.UI;

public class Hole : UnityEngine.UI.Mask
{
    public override bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera)
    {
        if (!isActiveAndEnabled)
            return true;

        return !RectTransformUtility.RectangleContainsScreenPoint(rectTransform, sp, eventCamera);
    }
}

public class HoleImage : Image
{
    public override Material GetModifiedMaterial(Material baseMaterial)
    {
        var toUse = baseMaterial;
        
        if (m_ShouldRecalculateStencil)
        {
            var rootCanvas = MaskUtilities.FindRootSortOverrideCanvas(transform);
            m_StencilValue = maskable ? MaskUtilities.GetStencilDepth(transform, rootCanvas) : 0;
            m_ShouldRecalculateStencil = false;
        }
        
        var maskComponent = GetComponent<UnityEngine.UI.Mask>();
        if (m_StencilValue > 0 && (maskComponent == null || !maskComponent.IsActive()))
        {
            // With a stencil depth of 2, the reference value and the read mask are both 3, binary
            // 11.
            var maskMat = StencilMaterial.Add(toUse, (1 << m_StencilValue) - 1, StencilOp.Keep, CompareFunction.NotEqual, ColorWriteMask.All, (1 << m_StencilValue) - 1, 0);
            StencilMaterial.Remove(m_MaskMaterial);
            m_MaskMaterial = maskMat;
            toUse = m_MaskMaterial;
        }

        return toUse;
    }
    public virtual bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera)
    {
        if (!this.isActiveAndEnabled)
            return true;

        return RectTransformUtility.RectangleContainsScreenPoint(this.rectTransform, sp, eventCamera);
    }
}
