using UnityEngine;

// 2D 화면 좌표(픽셀, 왼쪽 아래가 0,0)와 월드 좌표 사이의 변환.
// 직교(orthographic) 카메라가 z 축으로만 바라본다고 보고, 카메라의 WorldToScreenPoint 로 얻은
// 한 축당 선형 변환(원점과 1 유닛의 크기)을 그대로 쓰거나 거꾸로 풉니다.
// 메인 카메라가 없으면 월드 1 유닛을 1 픽셀로 봅니다.
public class BlScreenCoordinate2D {
    public static Camera MainCamera() {
        return Camera.main;
    }

    #region Screen to World
    public static Vector3 ScreenToWorldCoordinatePosition(Vector2 screenPosition) {
        return ScreenToWorldPosition(MainCamera(), screenPosition);
    }

    // 화면 전체가 보여 주는 월드 영역
    public static BlRect2D RectWorldCoordinate() {
        Vector3 leftBottom = ScreenToWorldCoordinatePosition(Vector2.zero);
        Vector3 rightTop = ScreenToWorldCoordinatePosition(new Vector2(Screen.width, Screen.height));

        return BlRect2D.Create(leftBottom.x, leftBottom.y, rightTop.x - leftBottom.x, rightTop.y - leftBottom.y);
    }
    #endregion

    #region World to Screen
    public static Vector2 WorldToScreenCoordinateSize(Vector2 worldSize) {
        Camera camera = MainCamera();
        if (camera == null) {
            return worldSize;
        }

        Vector3 origin = camera.WorldToScreenPoint(Vector3.zero);
        Vector3 end = camera.WorldToScreenPoint(new Vector3(worldSize.x, worldSize.y, 0f));

        return new Vector2(Mathf.Abs(end.x - origin.x), Mathf.Abs(end.y - origin.y));
    }

    // sourceCamera 가 찍는 worldPosition 이 destinationCamera 에서는 어느 월드 위치에 보이는지
    public static Vector3 WorldToWorldCoordinatePosition(Camera destinationCamera, Camera sourceCamera, Vector3 worldPosition) {
        Vector3 screenPosition = sourceCamera != null ? sourceCamera.WorldToScreenPoint(worldPosition) : worldPosition;

        return ScreenToWorldPosition(destinationCamera, screenPosition);
    }
    #endregion

    private static Vector3 ScreenToWorldPosition(Camera camera, Vector2 screenPosition) {
        if (camera == null) {
            return new Vector3(screenPosition.x, screenPosition.y, 0f);
        }

        Vector3 origin = camera.WorldToScreenPoint(Vector3.zero);
        Vector3 unit = camera.WorldToScreenPoint(new Vector3(1f, 1f, 0f)) - origin;

        return new Vector3((screenPosition.x - origin.x) / unit.x, (screenPosition.y - origin.y) / unit.y, 0f);
    }
}
